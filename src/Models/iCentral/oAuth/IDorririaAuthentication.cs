/*
 * Holds token state: it can set, clear, fetch or refresh a TokenInfo and check whether one exists
 * and has expired. It also takes user credentials and client secrets through Init.
 */
namespace ValmeRia.Models.iCentral.oAuth
{
    using System.Threading.Tasks;

    public interface IDorririaAuthentication
    {
        TokenInfo TokenInfo { get; }

        void UpdateUserCredentials(IUserCredentials user);

        Task GetToken();

        Task RefreshToken();

        bool HasToken();

        bool IsExpired();

        void Init(ICredentialStorage secrets);

        void ClearTokenInfo();

        void SetTokenInfo(TokenInfo tokenInfo);
    }
}
