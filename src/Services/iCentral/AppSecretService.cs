/*
 * Reads the application's keys from JSON files embedded as manifest resources and returns the part
 * each caller needs. Every method opens the resource, deserializes it with Newtonsoft.Json and
 * then reads one section. Nothing is cached here, so each call repeats the read. The per-platform
 * credentials come from one resource, while the Facebook, Twitter and YouTube values all come from
 * a second, shared resource. A missing resource raises FileNotFoundException carrying the resource
 * name.
 */
using ValmeRia.Data.DataTransferObjects;
using ValmeRia.Models.iCentral.oAuth;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ValmeRia.Services.iCentral
{
    /// <summary>
    ///   Provides a class to acquire the secret(s) for the application.
    /// </summary>
    /// <seealso cref="ValmeRia.Services.iCentral.IAppSecretService" />
    /// <inheritdoc cref="ValmeRia.Services.iCentral.IAppSecretService" />
    public class AppSecretService : IAppSecretService
    {
        #region IAppSecretService Methods.
        /// <summary>
        ///   Gets the Dorriria secret acquisition information for the application.
        /// </summary>
        /// <returns>
        ///   The <see cref="CredentialStorage" /> credentials information for the application.
        /// </returns>
        /// <exception cref="System.IO.FileNotFoundException">
        ///   ValmeRia.Data.AppSecrets.json
        /// </exception>
        /// <seealso cref="ValmeRia.Services.iCentral.IAppSecretService.GetDorririaCredentialsAsync" />
        public async Task<CredentialStorage> GetDorririaCredentialsAsync()
        {
            // The assembly is taken from this type, so the resources must be embedded in the same
            // assembly as AppSecretService.
            var assembly = typeof(AppSecretService).GetTypeInfo().Assembly;
            // GetManifestResourceStream returns null rather than throwing when no resource has
            // this exact name, which is why the check below is needed.
            Stream stream = assembly.GetManifestResourceStream("ValmeRia.Data.AppSecrets.json");
            // The result is created empty first, so platforms not matched by the switch receive a
            // CredentialStorage with no client id or secret.
            CredentialStorage secret = new CredentialStorage();

            if (stream == null)
            {
                throw new FileNotFoundException("ValmeRia.Data.AppSecrets.json");
            }

            // Disposing the reader also disposes the resource stream.
            using (var reader = new StreamReader(stream))
            {
                var json = await reader.ReadToEndAsync();
                // The JSON is mapped onto AppSecrets, whose IOS, Android and UWP sections each
                // hold a client id and a secret.
                var appSecrets = JsonConvert.DeserializeObject<AppSecrets>(json);

                // Only iOS, Android and UWP are mapped; any other value of Device.RuntimePlatform
                // falls through, since there is no default case.
                switch (Device.RuntimePlatform)
                {
                    case Device.iOS:
                        secret.ClientId = appSecrets.IOS.ClientId;
                        secret.Secret = appSecrets.IOS.Secret;
                        break;

                    case Device.Android:
                        secret.ClientId = appSecrets.Android.ClientId;
                        secret.Secret = appSecrets.Android.Secret;
                        break;

                    case Device.UWP:
                        secret.ClientId = appSecrets.UWP.ClientId;
                        secret.Secret = appSecrets.UWP.Secret;
                        break;
                }
            }

            return (secret);
        }

        /// <summary>
        ///   Gets the Facebook secret acquisition information for the application.
        /// </summary>
        /// <returns>
        ///   The <see cref="CredentialStorage" /> credentials information for the application.
        /// </returns>
        /// <exception cref="System.IO.FileNotFoundException">ValmeRia.Data.CommunityKeys.json</exception>
        /// <seealso cref="ValmeRia.Services.iCentral.IAppSecretService.GetFacebookCredentialsAsync" />
        public async Task<CredentialStorage> GetFacebookCredentialsAsync()
        {
            var assembly = typeof(AppSecretService).GetTypeInfo().Assembly;
            Stream stream = assembly.GetManifestResourceStream("ValmeRia.Data.CommunityKeys.json");
            // Facebook and Twitter read different sections of the same deserialized keys object,
            // each copying a client id and a secret.
            CredentialStorage result = new CredentialStorage();

            if (stream == null)
            {
                throw new FileNotFoundException("ValmeRia.Data.CommunityKeys.json");
            }

            using (var reader = new StreamReader(stream))
            {
                var json = await reader.ReadToEndAsync();
                var keys = JsonConvert.DeserializeObject<CommunityKeys>(json);

                result.ClientId = keys.FacebookKey.ClientId;
                result.Secret = keys.FacebookKey.Secret;
            }

            return (result);
        }

        /// <summary>
        ///   Gets the Twitter Credentials asynchronous.
        /// </summary>
        /// <returns>
        ///   The <see cref="CredentialStorage" /> credentials information for the application.
        /// </returns>
        /// <exception cref="System.IO.FileNotFoundException">ValmeRia.Data.CommunityKeys.json</exception>
        /// <seealso cref="ValmeRia.Services.iCentral.IAppSecretService.GetTwitterCredentialsAsync" />
        public async Task<CredentialStorage> GetTwitterCredentialsAsync()
        {
            var assembly = typeof(AppSecretService).GetTypeInfo().Assembly;
            // This is the same resource the Facebook method reads; the file is opened and parsed
            // again rather than shared between calls.
            Stream stream = assembly.GetManifestResourceStream("ValmeRia.Data.CommunityKeys.json");

            CredentialStorage result = new CredentialStorage();

            if (stream == null)
            {
                throw new FileNotFoundException("ValmeRia.Data.CommunityKeys.json");
            }

            using (var reader = new StreamReader(stream))
            {
                var json = await reader.ReadToEndAsync();
                var keys = JsonConvert.DeserializeObject<CommunityKeys>(json);

                result.ClientId = keys.TwitterKey.ClientId;
                result.Secret = keys.TwitterKey.Secret;
            }

            return (result);
        }

        /// <summary>
        ///   Gets the you tube key asynchronous.
        /// </summary>
        /// <returns>The You Tube API Key.</returns>
        /// <exception cref="System.IO.FileNotFoundException">ValmeRia.Data.CommunityKeys.json</exception>
        /// <seealso cref="ValmeRia.Services.iCentral.IAppSecretService.GetYouTubeKeyAsync" />
        public async Task<string> GetYouTubeKeyAsync()
        {
            var assembly = typeof(AppSecretService).GetTypeInfo().Assembly;
            // YouTubeService keeps the key returned here in its apiKey field and calls again only
            // while that field is null or empty.
            Stream stream = assembly.GetManifestResourceStream("ValmeRia.Data.CommunityKeys.json");

            if (stream == null)
            {
                throw new FileNotFoundException("ValmeRia.Data.CommunityKeys.json");
            }

            using (var reader = new StreamReader(stream))
            {
                var json = await reader.ReadToEndAsync();
                var keys = JsonConvert.DeserializeObject<CommunityKeys>(json);

                // Returning inside the using block still disposes the reader before the task
                // completes.
                return (keys.YoutubeKey);
            }
        }
        #endregion
    }
}
