/*
 * Popup page that tells a VideosResultsPageViewModel binding context to close its video on a back
 * press or background tap; any other binding context is skipped.
 */
using Rg.Plugins.Popup.Pages;
using ValmeRia.ViewModels.Community.Videos;

namespace ValmeRia.Views.Community.Videos
{
    public partial class VideosResultsPage : PopupPage
    {
        public VideosResultsPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            var model = BindingContext as VideosResultsPageViewModel;

            model?.CloseVideo();

            // Returning true marks the back press as handled, so only CloseVideo reacts to it.
            return true;
        }

        protected override bool OnBackgroundClicked()
        {
            var model = BindingContext as VideosResultsPageViewModel;

            model?.CloseVideo();

            // The base result decides whether the tap also dismisses the popup.
            return base.OnBackgroundClicked();
        }

    }
}
