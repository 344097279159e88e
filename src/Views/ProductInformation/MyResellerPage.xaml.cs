/*
 * Xamarin.Forms page whose layout comes entirely from its XAML markup.
 */
using Xamarin.Forms;

namespace ValmeRia.Views.ProductInformation
{
    public partial class MyResellerPage : ContentPage
    {
        public MyResellerPage()
        {
            // Builds the XAML layout; named elements exist only after this.
            InitializeComponent();
        }
    }
}
