// Stand-in for the Xam.Plugin.Connectivity package, which the registry does not serve: only the
// members the app calls, doing the work with System.Net on the machine the app runs on.
using System;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading.Tasks;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity.Abstractions
{
    public class ConnectivityChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }
    }

    public delegate void ConnectivityChangedEventHandler(object sender, ConnectivityChangedEventArgs e);
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        static readonly Lazy<Connectivity> current = new Lazy<Connectivity>(() => new Connectivity());

        public static Connectivity Current => current.Value;
    }

    public class Connectivity
    {
        public event ConnectivityChangedEventHandler ConnectivityChanged;

        internal Connectivity()
        {
            NetworkChange.NetworkAvailabilityChanged += (sender, e) =>
                ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs { IsConnected = e.IsAvailable });
        }

        /// <summary>
        /// Asks the machine running the app, not a phone's radio, whether any network interface is
        /// up.
        /// </summary>
        public bool IsConnected => NetworkInterface.GetIsNetworkAvailable();

        public async Task<bool> IsRemoteReachable(string host, int port = 80, int msTimeout = 5000)
        {
            if (host.StartsWith("http://"))
                host = host.Substring("http://".Length);
            try
            {
                using (var client = new TcpClient())
                {
                    var connect = client.ConnectAsync(host, port);
                    if (await Task.WhenAny(connect, Task.Delay(msTimeout)) != connect)
                        return false;
                    await connect;
                    return client.Connected;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
