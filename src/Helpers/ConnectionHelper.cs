/*
 * Returns true only when MAUI Connectivity reports full internet access; constrained, local-only,
 * unknown or no access all give false.
 */
using Microsoft.Maui.Networking;

namespace DrareNia.Helpers
{
    public static class ConnectionHelper
    {
        public static bool IsConnectedToInternet()
        {
            var current = Connectivity.Current.NetworkAccess;

            if (current == NetworkAccess.Internet)
            {
                return true;
            }

            return false;
        }
    }
}
