using Xamarin.Essentials;

namespace ValmeRia.Services
{
    public class ConnectivityService : IConnectivityService
    {
        /// <summary>
        /// Performs a client side check of network availablity
        /// </summary>
        /// <returns>True if connected, False otherwise</returns>
        public bool IsConnected()
        {
            // Only full internet access counts; local-only or constrained access returns false.
            return Connectivity.NetworkAccess == NetworkAccess.Internet;
        }
    }
}
