/*
 * Xamarin.Forms page whose content is built from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValmeRia.Views.Community.Forum
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForumsPage : ContentPage
    {
        public ForumsPage()
        {
            // Creates the XAML-defined controls, so it must run before they are used.
            InitializeComponent();
        }
    }
}
