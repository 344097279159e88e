namespace ValmeRia.ViewModels.Community.Videos
{
    using ValmeRia.Localization.Resx;
    using ValmeRia.Services;
    using ValmeRia.Services.Videos;
    using Prism.Events;
    using Prism.Services;
    using System;
    using System.Collections.Generic;
    using System.Dynamic;
    using System.Linq;
    using System.Threading.Tasks;
    using Xamarin.Essentials;

    /// <summary>
    /// Lists videos in pages. ItemThreshold controls when the list asks for more; a value of -1
    /// stops further requests.
    /// </summary>
    public class VideosPageViewModel : WebDataPageViewModelBase<VideoViewModel>
    {
        private readonly IVideosManager videosManager;
        private VideoViewModel selectedVideo;
        private int itemThreshold;

        public VideosPageViewModel(IEventAggregator eventAggregator, IPageDialogService dialogService, IConnectivityService connectivityService, IVideosManager videosManager)
            : base(eventAggregator, dialogService, connectivityService)
        {
            this.videosManager = videosManager;
            this.Title = AppResources.MenuVideo;
            // Paging requests are only triggered while the threshold is at least 0.
            this.ItemThreshold = 1; // Must have value by default to fire RequestNextPageCommand
        }

        public VideoViewModel SelectedVideo
        {
            get => this.selectedVideo;
            set => this.SetProperty(ref this.selectedVideo, value);
        }

        public int ItemThreshold
        {
            get => this.itemThreshold;
            set => this.SetProperty(ref this.itemThreshold, value);
        }

        protected override async Task<ICollection<VideoViewModel>> GetWebDataAsync()
        {
            var results = await this.videosManager.GetVideosAsync();

            // If the initial request is null (or empty which should never happen) then there should be no upper bound threshold because
            // we couldn't even make the initial request.
            if (results == null || !results.Any())
            {
                this.ItemThreshold = -1;
            }
            else
            {
                // A reload starts the paging again, after it stopped at the end of the list.
                this.ItemThreshold = 1;
            }

            return results;
        }

        protected override async Task<ICollection<VideoViewModel>> GetWebDataNextPageAsync()
        {
            var results = await this.videosManager.GetOlderVideosAsync();

            // Stop triggering more requests by setting threshold to -1 when we get to the end of the list.
            if (results == null || !results.Any())
            {
                this.ItemThreshold = -1;
            }

            return results;
        }

        /// <summary>
        /// Opens the selected video on YouTube. The selection is cleared before the await so the
        /// same video can be tapped again.
        /// </summary>
        protected override async void HandleItemTapped()
        {
            if (this.SelectedVideo != null && !string.IsNullOrEmpty(this.SelectedVideo.VideoId))
            {
                var uri = new Uri("https://www.youtube.com/watch?v=" + this.SelectedVideo.VideoId);
                this.SelectedVideo = null;

                await Browser.OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
            }
        }
    }
}
