/*
 * The same string download as the manager's, but from a link the caller gives.
 */
namespace ValmeRia.Services.NewsFeeds.Product
{
    using System.Threading.Tasks;

    public interface IProductService
    {
        Task<string> DownloadLatestEnhancementsAsync(string link);
    }
}
