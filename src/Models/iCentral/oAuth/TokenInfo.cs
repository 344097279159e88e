/*
 * Token endpoint response as bound by Newtonsoft.Json. RequestedOn has no mapping attribute and is
 * set by OAuthTokenManager when the response arrives.
 */
namespace ValmeRia.Models.iCentral.oAuth
{
    using System;
    using Newtonsoft.Json;

    public class TokenInfo
    {
        [JsonProperty("access_token")]
        public string Token { get; set; }

        [JsonProperty("refresh_token")]
        public string RefreshToken { get; set; }

        [JsonProperty("expires_in")]
        public int ExpiresIn { get; set; }

        [JsonProperty("token_type")]
        public string TokenType { get; set; }

        public DateTime RequestedOn { get; set; }
    }
}
