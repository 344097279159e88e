/*
 * Holds a fixed API base address, exposed through IBaseAddressProvider.BaseAddress.
 */
namespace ValmeRia.Models.iCentral.oAuth
{
    using ValmeRia.Models.Restful;

    public class DorririaApiAddressProvider : IBaseAddressProvider
    {
        private const string Base = @"https://api.vendor.example";

        public string BaseAddress => Base;
    }
}
