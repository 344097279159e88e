/*
 * One async call, taking no arguments, that downloads the latest enhancements as a string.
 */
namespace ValmeRia.Services.NewsFeeds.Product
{
    using System.Threading.Tasks;

    public interface IProductManager
    {
        Task<string> DownloadLatestEnhancementsAsync();
    }
}
