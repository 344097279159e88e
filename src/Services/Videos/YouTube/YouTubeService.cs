using HtmlAgilityPack;
using ValmeRia.Models.YouTube;
using ValmeRia.Models.YouTube.DataTransferObjects;
using ValmeRia.Services.iCentral;
using Prism.Events;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace ValmeRia.Services.Videos.YouTube
{
    /// <summary>
    ///   Provides a class to represent a YouTube service.
    /// </summary>
    /// <seealso cref="ValmeRia.Services.RestService" />
    /// <seealso cref="ValmeRia.Services.Videos.YouTube.IYouTubeService" />
    /// <inheritdoc cref="ValmeRia.Services.Videos.YouTube.IYouTubeService" />
    public class YouTubeService : RestService, IYouTubeService
    {
        #region Fields.
        private const string ChannelId = "UC_EXAMPLE_CHANNEL_ID";
        private readonly IAppSecretService secretService;
        private string apiKey;

        #endregion

        #region Constructors.

        /// <summary>Initializes a new instance of the <see cref="YouTubeService"/> class.</summary>
        /// <param name="secretService">The secret service.</param>
        /// <param name="eventAggregator">The event aggregator.</param>
        public YouTubeService(IAppSecretService secretService, IEventAggregator eventAggregator) : base(eventAggregator, new YouTubeApiClientFactory()) => this.secretService = secretService;
        #endregion

        #region Supporting Methods.
        /// <summary>
        /// The key is fetched once and then cached for the life of the service. A null or empty
        /// result is fetched again on the next call.
        /// </summary>
        private async Task<string> GetApiKeyAsync()
        {
            if (string.IsNullOrEmpty(this.apiKey))
            {
                this.apiKey = await this.secretService.GetYouTubeKeyAsync();
            }

            return this.apiKey;
        }
        #endregion

        #region IYouTubeService Methods.
        /// <summary>
        ///   Gets the YouTube Dorriria official feed.
        /// </summary>
        /// <returns>A YouTube Search Results.</returns>
        /// <seealso cref="ValmeRia.Services.Videos.YouTube.IYouTubeService.GetFeedAsync" />
        public async Task<SearchResults> GetFeedAsync()
        {
            // The query asks for up to 50 of the channel's videos per page, newest first.
            var query = new System.Collections.Generic.Dictionary<string, string>
            {
                { "key", await this.GetApiKeyAsync() },
                { "part", "snippet" },
                { "channelId", ChannelId },
                { "order", "date" },
                { "type", "video" },
                { "videoSyndicated", "true" },
                { "maxResults", "50" }
            };

            return (await this.GetAsync<SearchResults>("search", query));
        }

        /// <summary>
        ///   Gets the next YouTube Dorriria official feed.
        /// </summary>
        /// <param name="currentFeed">The current feed.</param>
        /// <returns>A YouTube Search Results.</returns>
        /// <seealso cref="ValmeRia.Services.Videos.YouTube.IYouTubeService.GetNextFeedAsync" />
        public async Task<SearchResults> GetNextFeedAsync(SearchResults currentFeed)
        {
            // These parameters must match GetFeedAsync, so that the page token continues the same
            // listing. Only pageToken differs.
            var query = new System.Collections.Generic.Dictionary<string, string>
            {
                { "key", await this.GetApiKeyAsync() },
                { "part", "snippet" },
                { "channelId", ChannelId },
                { "order", "date" },
                { "type", "video" },
                { "videoSyndicated", "true" },
                { "maxResults", "50" },
                { "pageToken", currentFeed.NextPageToken }
            };

            return (await this.GetAsync<SearchResults>("search", query));
        }

        /// <summary>
        ///   Gets the video data for the YouTube Dorriria official feed.
        /// </summary>
        /// <param name="videos">The videos.</param>
        /// <returns>A YouTube Video Results.</returns>
        /// <seealso cref="ValmeRia.Services.Videos.YouTube.IYouTubeService.GetVideoDataAsync"/>
        public async Task<VideoResults> GetVideoDataAsync(SearchResults videos)
        {
            // IDs are comma-joined, for example "a1,b2". Search items without a video ID are
            // skipped. If none remain, the id value is empty.
            var query = new System.Collections.Generic.Dictionary<string, string>
            {
                { "key", await this.GetApiKeyAsync() },
                { "part", "player,contentDetails,statistics,snippet" },
                { "id", string.Join(",", videos.Items.Where(v=> v.Id?.VideoId != null).Select(sr => sr.Id.VideoId)) }
            };

            return (await this.GetAsync<VideoResults>("videos", query));
        }
        #endregion
    }
}
