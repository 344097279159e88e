/*
 * Creates generic API clients that all receive the same address provider instance, so the paging
 * flag set here applies to the provider those clients were given.
 */
using ValmeRia.Models.Restful;

namespace ValmeRia.Models.Facebook
{
    public class FacebookApiClientFactory : IApiClientFactory
    {
        readonly FacebookApiAddressProvider addressProvider;

        public FacebookApiClientFactory()
        {
            addressProvider = new FacebookApiAddressProvider();
        }

        public void SetUsingPagingAddress(bool value)
        {
            addressProvider.UsingPaging = value;
        }

        public IApiClient CreateClient()
        {
            return new GenericApiClient(addressProvider);
        }
    }
}
