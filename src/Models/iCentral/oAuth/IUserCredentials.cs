/*
 * A read-only pair of a user name and a password.
 */
namespace ValmeRia.Models.iCentral.oAuth
{
    public interface IUserCredentials
    {
        string User { get; }

        string Password { get; }
    }
}
