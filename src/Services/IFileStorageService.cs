namespace ValmeRia.Services
{
    using ValmeRia.Models.iCentral.oAuth;

    /// <summary>
    /// Keeps the signed-in user's token on the device between runs; null when none is stored.
    /// </summary>
    public interface IFileStorageService
    {
        TokenInfo ReadTokenInfoFromDevice();

        void WriteTokenInfoToDevice(TokenInfo tokenInfo);
    }
}
