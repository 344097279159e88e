/*
 * Fetches video view models asynchronously, with a second call that returns older videos.
 */
namespace ValmeRia.Services.Videos
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using ValmeRia.ViewModels.Community.Videos;

    public interface IVideosManager
    {
        Task<ICollection<VideoViewModel>> GetVideosAsync();

        Task<ICollection<VideoViewModel>> GetOlderVideosAsync();
    }
}
