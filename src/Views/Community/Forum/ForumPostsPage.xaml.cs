/*
 * Xamarin.Forms page whose layout comes entirely from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValmeRia.Views.Community.Forum
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForumPostsPage : ContentPage
    {
        public ForumPostsPage()
        {
            // Builds the controls declared in XAML; named elements are unset before this call.
            InitializeComponent();
        }
    }
}
