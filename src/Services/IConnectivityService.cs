/*
 * Offers one boolean check, IsConnected, which takes no arguments.
 */
namespace ValmeRia.Services
{
    public interface IConnectivityService
    {
        bool IsConnected();
    }
}
