/*
 * Fixed base address that OAuthTokenManager falls back to when no provider is given.
 */
namespace ValmeRia.Models.iCentral.oAuth
{
    using ValmeRia.Models.Restful;
    public class UsersAddressProvider : IBaseAddressProvider
    {
        private const string Base = @"https://users.vendor.example";

        public string BaseAddress => Base;
    }
}
