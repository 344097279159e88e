/*
 * Fetches videos from a YouTube channel feed and maps them to view models, paging back through
 * older uploads on request. GetVideosAsync loads the first search page, asks the YouTube service
 * for the full details of the videos on it, and converts them through GetVideoData.
 * GetOlderVideosAsync continues from the page kept in currentResults by using its next-page token.
 * Both methods report failures to App Center through Crashes.TrackError and return null instead of
 * throwing, so callers must handle null as well as an empty collection.
 */
using ValmeRia.Models.YouTube.DataTransferObjects;
using ValmeRia.Services.Videos.YouTube;
using ValmeRia.ViewModels.Community.Videos;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;

namespace ValmeRia.Services.Videos
{
    /// <summary>
    ///   Provides a class to manage a collection of presentations/videos.
    /// </summary>
    /// <seealso cref="ValmeRia.Services.Videos.IVideosManager" />
    /// <inheritdoc cref="ValmeRia.Services.Videos.IVideosManager" />
    public class VideosManager : IVideosManager
    {
        #region Fields.
        private readonly IYouTubeService youtubeService;
        /// <summary>
        /// Last search page fetched, shared by both public methods; each fetch replaces it, and
        /// GetOlderVideosAsync reads its NextPageToken to request the following page.
        /// </summary>
        private SearchResults currentResults;
        #endregion

        #region Constructors.
        /// <summary>
        ///   Initializes a new instance of the <see cref="VideosManager" /> class.
        /// </summary>
        /// <param name="youtubeService">The YouTube service.</param>
        public VideosManager(IYouTubeService youtubeService) => this.youtubeService = youtubeService;
        #endregion

        #region Supporting Methods.
        /// <summary>
        ///   Gets the video data.
        /// </summary>
        /// <param name="videoData">The video data.</param>
        /// <returns>A <see cref="IList{VideoViewModel}"/>.</returns>
        private IList<VideoViewModel> GetVideoData(VideoResults videoData)
        {
            try
            {
                var result = new List<VideoViewModel>();

                // Missing details yield an empty list, while an exception further down yields
                // null.
                if (videoData?.Items is null)
                    return (result);

                foreach (var video in videoData.Items)
                {
                    var vm = new VideoViewModel();

                    // Without a snippet the id, date, title and thumbnail keep their defaults, but
                    // the item is still added to the list.
                    if (video.Snippet is not null)
                    {
                        vm.VideoId = video.Id;

                        // A date that fails with a FormatException is logged and skipped, so the
                        // rest of the video is still mapped.
                        try
                        {
                            vm.CreatedDate = video.Snippet.PublishedAt.ToLocalTime();
                        }
                        catch (System.FormatException ex)
                        {
                            var properties = new Dictionary<string, string> { { "VideosManager", "GetVideoData -> vm.CreatedDate = result.Snippet.PublishedAt.ToLocalTime()" } };
                            Crashes.TrackError(ex, properties);
                        }

                        vm.Title = video.Snippet.Title;

                        if (video.Snippet.Thumbnails?.Medium is not null)
                            vm.ThumbnailSource = new Uri(video.Snippet.Thumbnails.Medium.Url);
                    }

                    // The duration is an ISO 8601 string; for example "PT4M13S" converts to 4
                    // minutes 13 seconds. An exception here, or anywhere else outside the date
                    // block, abandons the whole list and returns null.
                    vm.Duration = XmlConvert.ToTimeSpan(video.ContentDetails.Duration);

                    // A missing or non-numeric count, or one beyond the range of int, leaves Views
                    // at its default.
                    if (int.TryParse(video.Statistics?.ViewCount, out int views))
                        vm.Views = views;

                    vm.EmbedHtml = video.Player?.EmbedHtml;

                    result.Add(vm);
                }

                return (result);
            }
            catch (Exception ex)
            {
                var properties = new Dictionary<string, string> { { "VideosManager", "GetVideoData" } };
                Crashes.TrackError(ex, properties);
            }

            return (null);
        }
        #endregion

        #region IVideosManager Methods.
        /// <summary>
        ///   Gets a collection of presentations/videos from the Dorriria YouTube feed.
        /// </summary>
        /// <returns>A range of Presenter Videos.</returns>
        /// <seealso cref="ValmeRia.Services.Videos.IVideosManager.GetVideosAsync"/>
        public async Task<ICollection<VideoViewModel>> GetVideosAsync()
        {
            try
            {
                this.currentResults = await this.youtubeService.GetFeedAsync();

                // An empty first page returns null, whereas GetOlderVideosAsync returns an empty
                // list when paging runs out.
                if (this.currentResults is null || !this.currentResults.Items.Any())
                    return (null);

                var videoData = await this.youtubeService.GetVideoDataAsync(this.currentResults);

                return (this.GetVideoData(videoData));
            }
            catch (Exception ex)
            {
                var properties = new Dictionary<string, string> { { "VideosManager", "GetVideosAsync" } };
                Crashes.TrackError(ex, properties);
            }

            return (null);
        }

        /// <summary>
        ///   Gets an older collection of presentations/videos from the Dorriria YouTube feed.
        /// </summary>
        /// <returns>All of the presentations/videos prior to the ones already added, if more exist.</returns>
        /// <seealso cref="ValmeRia.Services.Videos.IVideosManager.GetOlderVideosAsync"/>
        public async Task<ICollection<VideoViewModel>> GetOlderVideosAsync()
        {
            try
            {
                // With no page stored yet this starts from the first page, so calling it before
                // GetVideosAsync returns the newest videos.
                if (this.currentResults is null)
                {
                    this.currentResults = await this.youtubeService.GetFeedAsync();
                }
                else if (string.IsNullOrEmpty(this.currentResults.NextPageToken))
                {
                    // An empty token means the feed has no further page; the empty list tells the
                    // caller there is nothing older.
                    return (new List<VideoViewModel>());
                }
                else
                {
                    // The new page replaces the stored one before its details are fetched, so a
                    // failure after this point still moves the paging position forward.
                    this.currentResults = await this.youtubeService.GetNextFeedAsync(this.currentResults);
                }

                var videoData = await this.youtubeService.GetVideoDataAsync(this.currentResults);

                return (this.GetVideoData(videoData));
            }
            catch (Exception ex)
            {
                var properties = new Dictionary<string, string> { { "VideosManager", "GetOlderVideosAsync" } };
                Crashes.TrackError(ex, properties);
            }

            return (null);
        }
        #endregion
    }
}
