/*
 * Supplies the fixed base address that DorririaProductsClientFactory passes to every
 * GenericApiClient it creates.
 */
namespace ValmeRia.Models.iCentral.Products
{
    using ValmeRia.Models.Restful;
    public class ProductEnhancementAddressProvider : IBaseAddressProvider
    {
        private const string Base = @"http://cdn.vendor.example";

        public string BaseAddress => Base;
    }
}
