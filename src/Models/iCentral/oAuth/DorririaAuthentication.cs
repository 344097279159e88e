/*
 * Wraps a UserTokenManager with a fixed scope and mirrors the signed-in user name into cross
 * settings. Init must run first, because every member except ClearTokenInfo and SetTokenInfo uses
 * the token manager without a null check. GetToken, RefreshToken, HasToken and IsExpired forward
 * straight to that manager.
 */
namespace ValmeRia.Models.iCentral.oAuth;

using System.Threading.Tasks;
using ValmeRia.Services;

public class DorririaAuthentication : IDorririaAuthentication
{
    private const string Scope = "openid offline_access community_app";

    private readonly ICrossSettingsManager crossSettingsManager;

    private UserTokenManager tokenManager;

    public DorririaAuthentication(ICrossSettingsManager crossSettings)
        => crossSettingsManager = crossSettings;

    public TokenInfo TokenInfo => tokenManager.TokenInfo;

    public void UpdateUserCredentials(IUserCredentials user)
    {
        tokenManager.Username = user.User;
        tokenManager.Password = user.Password;
        crossSettingsManager.UserName = user.User;
    }

    public async Task GetToken()
    {
        await tokenManager.GetToken();
    }

    public async Task RefreshToken()
    {
        await tokenManager.RefreshToken();
    }

    public bool HasToken()
    {
        return tokenManager.HasToken;
    }

    public bool IsExpired()
    {
        return tokenManager.IsExpired;
    }

    public void Init(ICredentialStorage secrets)
    {
        // The empty TokenInfo set here lets SetTokenInfo copy a saved token in right after Init.
        tokenManager = new(secrets.ClientId, secrets.Secret, Scope) { TokenInfo = new() };
    }

    public void ClearTokenInfo()
    {
        // Fields are blanked in place rather than replacing the object. The user name is cleared
        // from settings even when no token manager exists.
        if (tokenManager?.TokenInfo != null)
        {
            tokenManager.TokenInfo.Token = string.Empty;
            tokenManager.TokenInfo.RefreshToken = string.Empty;
            tokenManager.TokenInfo.ExpiresIn = 0;
            tokenManager.TokenInfo.TokenType = string.Empty;
        }

        ClearUserNameFromSettings();
    }

    public void SetTokenInfo(TokenInfo tokenInfo)
    {
        // Copies field by field into the existing TokenInfo, including RequestedOn, so expiry
        // keeps counting from the original request. When TokenInfo is null, nothing is copied.
        if (tokenManager?.TokenInfo != null)
        {
            tokenManager.TokenInfo.Token = tokenInfo.Token;
            tokenManager.TokenInfo.RefreshToken = tokenInfo.RefreshToken;
            tokenManager.TokenInfo.ExpiresIn = tokenInfo.ExpiresIn;
            tokenManager.TokenInfo.TokenType = tokenInfo.TokenType;
            tokenManager.TokenInfo.RequestedOn = tokenInfo.RequestedOn;
        }
    }

    private void ClearUserNameFromSettings()
    {
        crossSettingsManager.UserName = string.Empty;
    }
}
