/*
 * Each CreateClient call builds a new GenericApiClient bound to a new Instagram address provider.
 */
namespace ValmeRia.Models.Instagram
{
    using ValmeRia.Models.Restful;

    public class InstagramApiClientFactory : IApiClientFactory
    {
        public IApiClient CreateClient()
        {
            return new GenericApiClient(new InstagramApiAddressProvider());
        }
    }
}
