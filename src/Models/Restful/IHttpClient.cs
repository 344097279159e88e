namespace ValmeRia.Models.Restful
{
    using System.Net.Http.Headers;

    /// <summary>
    /// The HTTP connection of an API client, as its ConfigureClient sees it.
    /// </summary>
    public interface IHttpClient
    {
        void SetAuthorizationHeader(AuthenticationHeaderValue header);
    }
}
