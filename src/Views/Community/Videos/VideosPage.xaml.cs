/*
 * Code-behind whose constructor only loads the page's XAML, which is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace ValmeRia.Views.Community.Videos
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideosPage
    {
        public VideosPage()
        {
            InitializeComponent();
        }
    }
}
