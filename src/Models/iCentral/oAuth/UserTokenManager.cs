/*
 * OAuth token manager whose overrides build the form-encoded bodies for a password-grant token
 * request and a refresh-token request. Client id, secret and scopes are fixed when it is
 * constructed. Username and password stay settable, so the shorter constructor can be used and the
 * credentials filled in later.
 */
using ValmeRia.Logging;
using ValmeRia.Models.Restful;
using System.Collections.Generic;
using System.Net.Http;

namespace ValmeRia.Models.iCentral.oAuth
{
    public class UserTokenManager : OAuthTokenManager
    {
        /// <summary>
        /// Leaves Username and Password empty; unless they are set before a password-grant body is
        /// built, that body carries empty credentials.
        /// </summary>
        public UserTokenManager(string clientId, string secret, string scopes, ILogger logger = null, IBaseAddressProvider addressProvider = null) : base(logger, addressProvider)
        {
            Username = string.Empty;
            Password = string.Empty;
            ClientId = clientId;
            Secret = secret;
            Scopes = scopes;
        }

        public UserTokenManager(string username, string password, string clientId, string secret, string scopes, ILogger logger = null, IBaseAddressProvider addressProvider = null) : base(logger, addressProvider)
        {
            Username = username;
            Password = password;
            ClientId = clientId;
            Secret = secret;
            Scopes = scopes;
        }

        public string Username { get; set; }
        public string Password { get; set; }

        /// <summary>
        /// Private setters mean only the constructors assign these three.
        /// </summary>
        public string ClientId { get; private set; }
        public string Secret { get; private set; }
        public string Scopes { get; private set; }

        /// <summary>
        /// Password-grant body: client_id, client_secret, grant_type=password, scope, username and
        /// password. FormUrlEncodedContent encodes each value, so characters such as &amp; or = in
        /// a password are escaped.
        /// </summary>
        protected override FormUrlEncodedContent FillFetchTokenContent()
        {
            return new FormUrlEncodedContent(new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("client_id", ClientId),
                new KeyValuePair<string, string>("client_secret", Secret),
                new KeyValuePair<string, string>("grant_type", "password"),
                new KeyValuePair<string, string>("scope", Scopes),
                new KeyValuePair<string, string>("username", Username),
                new KeyValuePair<string, string>("password", Password)
            });
        }

        /// <summary>
        /// Refresh body reads TokenInfo.RefreshToken from the base class, so TokenInfo must already
        /// hold a token; no scope is sent, unlike the password-grant body.
        /// </summary>
        protected override FormUrlEncodedContent FillRefreshTokenContent()
        {
            return new FormUrlEncodedContent(new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("client_id", ClientId),
                new KeyValuePair<string, string>("client_secret", Secret),
                new KeyValuePair<string, string>("refresh_token", TokenInfo.RefreshToken),
                new KeyValuePair<string, string>("grant_type", "refresh_token")
            });
        }
    }
}
