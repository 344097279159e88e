/*
 * Backs a video playback page. Navigation supplies the video id through the "videoSource"
 * parameter. Leaving the page sets HaltPlayback and clears the id, and CloseVideo pops the page
 * from the navigation stack.
 */
namespace ValmeRia.ViewModels.Community.Videos
{
    using ValmeRia.Localization.Resx;
    using ValmeRia.Services;
    using Prism.Navigation;

    public class VideosResultsPageViewModel : ViewModelBase, INavigationAware
    {
        private readonly INavigationService navigationService;
        private string source;
        private bool haltPlayback = false;

        public VideosResultsPageViewModel(INavigationService navigationService)
        {
            this.navigationService = navigationService;
            this.haltPlayback = false;

            this.Title = AppResources.MenuVideo;
        }

        public string VideoId
        {
            get => this.source;
            set => this.SetProperty(ref this.source, value);
        }

        public bool HaltPlayback
        {
            get => this.haltPlayback;
            set => this.SetProperty(ref this.haltPlayback, value);
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            if (parameters.ContainsKey("videoSource"))
            {
                // The as cast leaves VideoId null when the parameter holds a value that is not a
                // string.
                this.VideoId = parameters["videoSource"] as string;
            }
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            // Both properties raise change notifications in this order: the halt request first,
            // then the emptied id.
            this.HaltPlayback = true;
            this.VideoId = string.Empty;
        }

        public async void CloseVideo()
        {
            await this.navigationService.GoBackAsync();
        }
    }
}
