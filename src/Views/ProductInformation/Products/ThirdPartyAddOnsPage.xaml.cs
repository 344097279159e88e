/*
 * Code-behind for a Xamarin.Forms page whose layout is defined in build-compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValmeRia.Views.ProductInformation.Products
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ThirdPartyAddOnsPage : ContentPage
    {
        public ThirdPartyAddOnsPage()
        {
            // Builds the XAML-defined content; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
