/*
 * Content page code-behind; its XAML is compiled at build time and loaded by the constructor.
 */
using Xamarin.Forms.Xaml;

namespace ValmeRia.Views.Resources
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DrillTapChartPage : global::Xamarin.Forms.ContentPage
	{
		public DrillTapChartPage()
		{
			this.InitializeComponent();
		}
	}
}
