/*
 * A contract for GET and POST requests by URI string that returns the raw HTTP responses.
 */
namespace ValmeRia.Models.Restful
{
    using System.Net.Http;
    using System.Threading.Tasks;

    public interface IApiClient
    {
        Task<HttpResponseMessage> GetAsync(string requestUri);

        Task<HttpResponseMessage> PostAsync(string requestUri, HttpContent content);
    }
}
