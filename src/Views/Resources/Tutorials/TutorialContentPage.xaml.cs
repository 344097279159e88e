/*
 * Code-behind for a Xamarin.Forms page that loads its markup-defined layout on construction.
 */
namespace ValmeRia.Views.Resources.Tutorials {
    public partial class TutorialContentPage : global::Xamarin.Forms.ContentPage {
        public TutorialContentPage() {
                this.InitializeComponent();
        }
    }
}
