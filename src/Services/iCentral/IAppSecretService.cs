/*
 * Declares async lookups that take no arguments: three return stored credentials for different
 * services, and one returns a single string key.
 */
namespace ValmeRia.Services.iCentral
{
    using System.Threading.Tasks;
    using ValmeRia.Models.iCentral.oAuth;

    public interface IAppSecretService
    {
        Task<CredentialStorage> GetDorririaCredentialsAsync();

        Task<CredentialStorage> GetFacebookCredentialsAsync();

        Task<CredentialStorage> GetTwitterCredentialsAsync();

        Task<string> GetYouTubeKeyAsync();
    }
}
