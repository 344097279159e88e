/*
 * Creates a new GenericApiClient on every CreateClient call, and each one gets a fresh
 * YouTubeApiAddressProvider.
 */
using ValmeRia.Models.Restful;

namespace ValmeRia.Models.YouTube
{
    public class YouTubeApiClientFactory : IApiClientFactory
    {
        public IApiClient CreateClient()
        {
            return new GenericApiClient(new YouTubeApiAddressProvider());
        }
    }
}
