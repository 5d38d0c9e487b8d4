// Replacement for Plugin.Connectivity (not served): IsConnected from this machine's network state.
using System.Linq;
using System.Net.NetworkInformation;

namespace Plugin.Connectivity
{
    public class CrossConnectivity
    {
        public static CrossConnectivity Current { get; } = new CrossConnectivity();

        /// <summary>True while some network interface of this machine is up, loopback included.</summary>
        public bool IsConnected
        {
            get
            {
                return NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up
                    || n.NetworkInterfaceType == NetworkInterfaceType.Loopback && n.OperationalStatus != OperationalStatus.Down);
            }
        }
    }
}
