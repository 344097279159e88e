/*
 * Xamarin.Forms page code-behind whose constructor only builds its XAML-defined layout.
 */
using Xamarin.Forms;
namespace ValmeRia.Views.Community.KnowledgeBase
{
    public partial class KnowledgeBaseDetailsPage : ContentPage
    {
        public KnowledgeBaseDetailsPage()
        {
            InitializeComponent ();
        }
    }
}
