/*
 * Xamarin.Forms page whose layout comes from its companion XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValmeRia.Views
{
    public partial class HomePage : ContentPage
    {
        public HomePage()
        {
            // Builds the XAML-defined controls; must run before using them.
            InitializeComponent();
        }
    }
}
