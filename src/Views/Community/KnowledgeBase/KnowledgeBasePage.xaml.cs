/*
 * Code-behind for a content page whose constructor only loads its XAML, which is compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValmeRia.Views.Community.KnowledgeBase
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KnowledgeBasePage : ContentPage
    {
        public KnowledgeBasePage()
        {
            InitializeComponent();
        }
    }
}
