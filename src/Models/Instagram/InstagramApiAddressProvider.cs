/*
 * Supplies the fixed base address that InstagramApiClientFactory hands to each GenericApiClient it
 * creates.
 */
namespace ValmeRia.Models.Instagram
{
    using ValmeRia.Models.Restful;

    public class InstagramApiAddressProvider : IBaseAddressProvider
    {
        private const string Base = @"https://www.instagram.com/examplevendor/media/";

        public string BaseAddress => Base;
    }
}
