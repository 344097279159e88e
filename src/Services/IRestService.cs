/*
 * Typed REST calls: GET with optional key-value parameters and POST with content, each returning
 * T, plus a raw string download.
 */
namespace ValmeRia.Services
{
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Threading.Tasks;

    public interface IRestService
    {
        Task<T> GetAsync<T>(string endpoint, IEnumerable<KeyValuePair<string, string>> parameters = null);

        Task<T> PostAsync<T>(string endpoint, HttpContent content);

        Task<string> DownloadStringAsync(string uri);
    }
}
