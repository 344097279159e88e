/*
 * Backs a page whose content is declared in XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValmeRia.Views.Resources.Tutorials
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TutorialsPage : ContentPage
    {
        public TutorialsPage()
        {
            // Builds the XAML-declared controls, which stay unset until this runs.
            InitializeComponent();
        }
    }
}
