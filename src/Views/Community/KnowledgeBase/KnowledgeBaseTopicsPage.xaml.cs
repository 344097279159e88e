/*
 * Code-behind for a Xamarin.Forms page whose layout is compiled from XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValmeRia.Views.Community.KnowledgeBase
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KnowledgeBaseTopicsPage : ContentPage
    {
        public KnowledgeBaseTopicsPage()
        {
            // Builds the XAML-declared controls; they can't be used before this runs.
            InitializeComponent();
        }
    }
}
