/*
 * Specializes OAuthTokenManager for the OAuth 2.0 client credentials grant. The base class calls
 * FillFetchTokenContent each time GetToken runs and posts the returned form of client id, secret,
 * grant type and scope to the token endpoint.
 */
namespace ValmeRia.Models.iCentral.oAuth
{
    using System.Collections.Generic;
    using System.Net.Http;
    using ValmeRia.Logging;
    using ValmeRia.Models.Restful;

    public class ClientCredentialTokenManager : OAuthTokenManager, ICredentialStorage
    {
        public ClientCredentialTokenManager(string clientId, string secret, string scopes, ILogger logger = null, IBaseAddressProvider addressProvider = null)
            : base(logger, addressProvider)
        {
            ClientId = clientId;
            Secret = secret;
            Scopes = scopes;
        }

        /// <summary>
        /// Seeds the base class with an existing TokenInfo so a saved token can be reused without a
        /// new fetch.
        /// </summary>
        public ClientCredentialTokenManager(TokenInfo tokenInfo, string clientId, string secret, string scopes, ILogger logger = null, IBaseAddressProvider addressProvider = null)
            : base(tokenInfo, logger, addressProvider)
        {
            ClientId = clientId;
            Secret = secret;
            Scopes = scopes;
        }

        /// <summary>
        /// ClientId and Secret stay settable and are read when the form is built, so changes take
        /// effect on the next GetToken; Scopes is fixed at construction.
        /// </summary>
        public string ClientId { get; set; }

        public string Secret { get; set; }

        public string Scopes { get; }

        protected override FormUrlEncodedContent FillFetchTokenContent()
        {
            return new(new List<KeyValuePair<string, string>>
            {
                new("client_id", ClientId),
                new("client_secret", Secret),
                new("grant_type", "client_credentials"),
                new("scope", Scopes)
            });
        }

        protected override FormUrlEncodedContent FillRefreshTokenContent()
        {
            // Not Implemented
            return null;
        }
    }
}
