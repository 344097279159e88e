/*
 * Content page whose constructor only builds its build-time-compiled XAML through
 * InitializeComponent.
 */
using Xamarin.Forms.Xaml;

namespace ValmeRia.Views.Settings
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SettingsPage : global::Xamarin.Forms.ContentPage
	{
		public SettingsPage()
		{
			this.InitializeComponent();
		}
	}
}
