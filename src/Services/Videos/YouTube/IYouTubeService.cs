/*
 * Fetches a search feed, the feed that follows a given feed, and the video data for a feed's
 * results.
 */
namespace ValmeRia.Services.Videos.YouTube
{
    using System.Threading.Tasks;
    using ValmeRia.Models.YouTube.DataTransferObjects;

    public interface IYouTubeService
    {
        Task<SearchResults> GetFeedAsync();

        Task<SearchResults> GetNextFeedAsync(SearchResults currentFeed);

        Task<VideoResults> GetVideoDataAsync(SearchResults videos);
    }
}
