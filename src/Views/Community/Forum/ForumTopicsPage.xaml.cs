/*
 * Code-behind for a XAML page compiled ahead of time; construction only builds its markup.
 */
using ValmeRia.ViewModels.Community.Forum;
using Xamarin.Forms.Xaml;

namespace ValmeRia.Views.Community.Forum
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForumTopicsPage
    {
        public ForumTopicsPage()
        {
            // Creates the XAML-declared elements, which are unset until this runs.
            InitializeComponent();
        }
    }
}
