// Stand-in for the vendor's sign-in server: its access tokens, JWTs signed with HMAC-SHA256.
using System.Buffers.Text;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace ValmeRia.Stubs.Server
{
    internal static class AccessToken
    {
        public static string Create(string key, string userName, string userType, DateTimeOffset expires)
        {
            var header = Encode(new Dictionary<string, object> { ["alg"] = "HS256", ["typ"] = "JWT" });
            var payload = Encode(new Dictionary<string, object>
            {
                ["sub"] = userName,
                ["user_type"] = userType,
                ["jti"] = Guid.NewGuid().ToString("N"),
                ["iat"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                ["exp"] = expires.ToUnixTimeSeconds()
            });
            var unsigned = header + "." + payload;
            return unsigned + "." + Sign(key, unsigned);
        }

        /// <summary>
        /// The token's user name, or null when the token is not one signed with this key or has
        /// expired.
        /// </summary>
        public static string ReadUserName(string key, string token)
        {
            var parts = token.Split('.');
            if (parts.Length != 3)
            {
                return null;
            }

            var expected = Encoding.ASCII.GetBytes(Sign(key, parts[0] + "." + parts[1]));
            if (!CryptographicOperations.FixedTimeEquals(expected, Encoding.ASCII.GetBytes(parts[2])))
            {
                return null;
            }

            // The signature matched, so the payload is one this server wrote.
            using var payload = JsonDocument.Parse(Base64Url.DecodeFromChars(parts[1]));
            var expires = payload.RootElement.GetProperty("exp").GetInt64();
            if (DateTimeOffset.UtcNow.ToUnixTimeSeconds() >= expires)
            {
                return null;
            }

            return payload.RootElement.GetProperty("sub").GetString();
        }

        private static string Encode(Dictionary<string, object> part)
        {
            return Base64Url.EncodeToString(JsonSerializer.SerializeToUtf8Bytes(part));
        }

        private static string Sign(string key, string unsigned)
        {
            var signature = HMACSHA256.HashData(Encoding.UTF8.GetBytes(key), Encoding.ASCII.GetBytes(unsigned));
            return Base64Url.EncodeToString(signature);
        }
    }
}
