namespace ValmeRia.Models.Restful
{
    using System.Net.Http.Headers;
    using ValmeRia.Logging;
    using ValmeRia.Models.iCentral.oAuth;

    /// <summary>
    /// An API client that sends the given access token as a Bearer header; by default it talks
    /// to the vendor's API host.
    /// </summary>
    public class AccessTokenApiClient : GenericApiClient
    {
        private readonly string token;

        public AccessTokenApiClient(string token)
            : this(token, new DorririaApiAddressProvider())
        {
        }

        public AccessTokenApiClient(string token, IBaseAddressProvider addressProvider)
            : this(token, addressProvider, null)
        {
        }

        public AccessTokenApiClient(string token, IBaseAddressProvider addressProvider, ILogger logger)
            : base(addressProvider, logger)
        {
            this.token = token;
        }

        protected override void ConfigureClient(IHttpClient client)
        {
            base.ConfigureClient(client);
            client.SetAuthorizationHeader(new AuthenticationHeaderValue("Bearer", token));
        }
    }
}
