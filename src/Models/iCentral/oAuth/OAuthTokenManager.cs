/*
 * Base class that obtains and holds an OAuth access token. Subclasses supply the form bodies for
 * fetching and refreshing. GetToken and RefreshToken pass these bodies to one private method,
 * which posts to the token endpoint, parses the JSON into TokenInfo and stamps it with the request
 * time. Every failure sets tokenInfo to null, whether an error status, a missing access token or
 * an exception. After that, HasToken and CanRefresh are false and IsExpired is true.
 */
namespace ValmeRia.Models.iCentral.oAuth
{
    using System;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Threading.Tasks;
    using ValmeRia.Logging;
    using ValmeRia.Models.Restful;
    using Microsoft.AppCenter.Crashes;
    using Newtonsoft.Json;

    public abstract class OAuthTokenManager
    {
        private readonly ILogger logger;
        private readonly IBaseAddressProvider addressProvider;

        private TokenInfo tokenInfo;

        protected OAuthTokenManager(ILogger logger = null, IBaseAddressProvider addressProvider = null)
            : this(null, logger, addressProvider)
        {
        }

        protected OAuthTokenManager(
           TokenInfo tokenInfo,
           ILogger logger = null,
           IBaseAddressProvider addressProvider = null)
        {
            this.tokenInfo = tokenInfo;
            this.logger = logger ?? new NullLogger();
            // Without an address provider, requests go to the host from UsersAddressProvider;
            // without a logger, a NullLogger is used.
            this.addressProvider = addressProvider ?? new UsersAddressProvider();
        }

        public string AccessToken => tokenInfo?.Token;

        public bool HasToken => !string.IsNullOrWhiteSpace(tokenInfo?.Token);

        public bool IsExpired
        {
            get
            {
                if (tokenInfo == null)
                {
                    return true;
                }

                // Expiry is RequestedOn plus ExpiresIn seconds, compared with local time. A token
                // requested at T with ExpiresIn 3600 reads expired once the clock passes T plus
                // one hour. A TokenInfo with default RequestedOn and ExpiresIn 0 is always
                // expired.
                return tokenInfo.RequestedOn.AddSeconds(tokenInfo.ExpiresIn) < DateTime.Now;
            }
        }

        public bool CanRefresh => !string.IsNullOrWhiteSpace(tokenInfo?.RefreshToken);

        public TokenInfo TokenInfo
        {
            get => tokenInfo;
            set => tokenInfo = value;
        }

        public async Task GetToken()
        {
            var content = FillFetchTokenContent();
            logger?.LogMessage("Preparing to fetch access token");
            await GetToken(content);
        }

        public async Task RefreshToken()
        {
            // With no refresh token, no request is sent and the current tokenInfo is left
            // unchanged.
            if (!CanRefresh)
            {
                logger?.LogMessage("RefreshToken called on a token that can not be refreshed");
                return;
            }

            var content = FillRefreshTokenContent();
            logger?.LogMessage("Preparing to refresh access token");
            await GetToken(content);
        }

        protected abstract FormUrlEncodedContent FillFetchTokenContent();

        protected abstract FormUrlEncodedContent FillRefreshTokenContent();

        private async Task GetToken(FormUrlEncodedContent content)
        {
            try
            {
                GenericApiClient client = new(addressProvider, logger);

                // Only this relative path is given here; the host comes from the address provider
                // passed to the client.
                Uri endpoint = new("/identity/connect/token", UriKind.Relative);
                HttpResponseMessage response = await client.PostAsync(endpoint, content);

                if (!response.IsSuccessStatusCode)
                {
                    logger?.LogMessage("Access token request failure.");
                    tokenInfo = null;
                    return;
                }

                logger?.LogMessage("Reading access token response.");
                TokenInfo token = JsonConvert.DeserializeObject<TokenInfo>(await response.Content.ReadAsStringAsync());
                // RequestedOn is overwritten with the local time of receipt, and IsExpired counts
                // from this moment.
                token.RequestedOn = DateTime.Now;

                if (string.IsNullOrWhiteSpace(token?.Token))
                {
                    logger?.LogMessage("Could not read access token");
                    tokenInfo = null;
                    return;
                }

                logger?.LogMessage("Access token acquired");
                tokenInfo = token;
            }
            catch (Exception ex)
            {
                logger?.LogMessage("Exception attempting to get access token " + ex.Message);
                Dictionary<string, string> properties = new() { { "OAuthTokenManager", "GetToken" } };
                // The exception is reported to App Center Crashes, tagged with this class and
                // method, and then the token is dropped.
                Crashes.TrackError(ex, properties);
                tokenInfo = null;
            }
        }
    }
}
