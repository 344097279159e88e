/*
 * Xamarin.Forms page whose constructor builds its layout from the paired XAML markup.
 */
using Xamarin.Forms;

namespace ValmeRia.Views.Community.KnowledgeBase
{
    public partial class KnowledgeBaseCategoriesAndTopicsPage : ContentPage
    {
        public KnowledgeBaseCategoriesAndTopicsPage()
        {
            // Creates the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
