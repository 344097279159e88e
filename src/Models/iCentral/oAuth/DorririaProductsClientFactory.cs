/*
 * Creates GenericApiClient instances for the product enhancement host. One address provider is
 * built in the constructor and shared by every client this factory creates.
 */
namespace ValmeRia.Models.iCentral.oAuth
{
    using ValmeRia.Models.iCentral.Products;
    using ValmeRia.Models.Restful;

    public class DorririaProductsClientFactory : IApiClientFactory
    {
        private readonly ProductEnhancementAddressProvider addressProvider;

        public DorririaProductsClientFactory()
        {
            addressProvider = new ProductEnhancementAddressProvider();
        }

        public IApiClient CreateClient()
        {
            return new GenericApiClient(addressProvider);
        }
    }
}
