/*
 * Xamarin.Forms page whose content comes from its XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValmeRia.Views.Community.KnowledgeBase
{
    public partial class KnowledgeBaseCommentsPage : ContentPage
    {
        public KnowledgeBaseCommentsPage()
        {
            // Loads the XAML layout; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
