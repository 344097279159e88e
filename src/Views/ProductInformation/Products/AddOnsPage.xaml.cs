/*
 * Page code-behind whose constructor only loads the page's XAML, which is compiled at build time.
 */
using ValmeRia.ViewModels.ProductInformation.Products;
using Xamarin.Forms.Xaml;

namespace ValmeRia.Views.ProductInformation.Products
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddOnsPage
    {
        public AddOnsPage()
        {
            // Builds the visual tree declared in XAML; omitting this leaves the page empty.
            InitializeComponent();
        }
    }
}
