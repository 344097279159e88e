/*
 * Xamarin.Forms page whose constructor just builds the layout declared in its XAML.
 */
using Xamarin.Forms;

using ValmeRia.ViewModels.ProductInformation.Products;

namespace ValmeRia.Views.ProductInformation.Products
{
    public partial class ProductsPage : ContentPage
    {
        public ProductsPage()
        {
            // Must run first so the XAML-declared controls exist before anything uses them.
            InitializeComponent();
        }
    }
}
