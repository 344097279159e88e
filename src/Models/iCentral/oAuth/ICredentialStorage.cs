/*
 * A read-only pair of a client id string and a secret string.
 */
namespace ValmeRia.Models.iCentral.oAuth
{
    public interface ICredentialStorage
    {
        string ClientId { get; }

        string Secret { get; }
    }
}
