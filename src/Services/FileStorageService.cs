/*
 * Saves a TokenInfo as JSON to a fixed file and loads it back. The file sits in a ValmeRia folder
 * under the local application data folder.
 */
namespace ValmeRia.Services
{
    using System;
    using System.IO;
    using Newtonsoft.Json;
    using ValmeRia.Models.iCentral.oAuth;

    /// <summary>
    /// Keeps the token as JSON in the app's folder of the local application data.
    /// </summary>
    public class FileStorageService : IFileStorageService
    {
        /// <summary>
        /// DoNotVerify returns the path even when the folder does not exist yet; the write creates
        /// any missing directories.
        /// </summary>
        private static readonly string TokenInfoFile = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify),
            "ValmeRia",
            "tokeninfo.json");

        public TokenInfo ReadTokenInfoFromDevice()
        {
            // When there is no file, the read returns null instead of throwing.
            return File.Exists(TokenInfoFile) ? JsonConvert.DeserializeObject<TokenInfo>(File.ReadAllText(TokenInfoFile)) : null;
        }

        public void WriteTokenInfoToDevice(TokenInfo tokenInfo)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(TokenInfoFile));
            File.WriteAllText(TokenInfoFile, JsonConvert.SerializeObject(tokenInfo));
        }
    }
}
