/*
 * Access-token API client for forum calls that adds a Bearer Authorization header built from its
 * token whenever the base class configures an HTTP client. Each constructor hands the token to the
 * base and also keeps its own copy for that header.
 */
using ValmeRia.Logging;
using ValmeRia.Models.iCentral.oAuth;
using ValmeRia.Models.Restful;
using System.Net.Http.Headers;

namespace ValmeRia.Models.iCentral.Forums
{
    public class ForumApiClient : AccessTokenApiClient
    {
        readonly string token;

        public ForumApiClient(string token) : base(token)
        {
            this.token = token;
        }

        public ForumApiClient(string token, IBaseAddressProvider baseAddressProvider) : base(token, baseAddressProvider)
        {
            this.token = token;
        }

        public ForumApiClient(string token, IBaseAddressProvider baseAddressProvider, ILogger logger) : base(token, baseAddressProvider, logger)
        {
            this.token = token;
        }

        /// <summary>
        /// The base configuration runs first and the header is set after it, on the same client.
        /// </summary>
        protected override void ConfigureClient(IHttpClient client)
        {
            base.ConfigureClient(client);
            LogMessage("Setting Authorization header");
            client.SetAuthorizationHeader(new AuthenticationHeaderValue("Bearer", token));
        }
    }
}
