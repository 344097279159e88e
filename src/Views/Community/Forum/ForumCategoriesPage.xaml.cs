/*
 * Code-behind for a Xamarin.Forms page whose layout is defined in compiled XAML; the constructor
 * only loads that markup.
 */
using ValmeRia.CustomControls;
using ValmeRia.Models.iCentral.Forums.DataTransferObjects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ValmeRia.Views.Community.Forum
{
#pragma warning disable XL1010 // Set XamlCompilation MSBuild Property
    [XamlCompilation(XamlCompilationOptions.Compile)]
#pragma warning restore XL1010 // Set XamlCompilation MSBuild Property
    public partial class ForumCategoriesPage : ContentPage
    {
        public ForumCategoriesPage()
        {
            // Builds the controls declared in the XAML; named elements stay null until this call
            // runs.
            InitializeComponent();
        }
    }
}
