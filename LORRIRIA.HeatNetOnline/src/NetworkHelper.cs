/*
 * Answers questions about the local machine's network: whether a host answers ping, whether an
 * IPv4 network or address is present on an active Ethernet-type adapter, and which subnet mask
 * belongs to a local address. Network addresses come from IPv4Helper.GetNetwork, both for the
 * caller's input and for each adapter address. The adapter scans call
 * NetworkInterface.GetAllNetworkInterfaces afresh each time, and the methods share no state.
 */
using System;
using System.Text;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;

namespace LORRIRIA.HeatNetOnline
{
    public static class NetworkHelper
    {
        #region Public Method(s)

        /// <summary>
        /// Sends up to tries echo requests with a 32-byte payload and the given TTL, stopping at
        /// the first success and waiting 100 ms after each failure. With the defaults the worst
        /// case is about 3 × (500 + 100) = 1800 ms. Argument checks throw before the try block, but
        /// any exception during sending is reported as false.
        /// </summary>
        public static bool Ping(IPAddress ipAddress, int timeout = 500, int ttl = 2, int tries = 3)
        {
            if (ipAddress == null) throw new ArgumentNullException();
            if (timeout < 1) throw new ArgumentOutOfRangeException();
            if (ttl < 1) throw new ArgumentOutOfRangeException();
            if (tries < 1) throw new ArgumentOutOfRangeException();

            bool success = false;

            try
            {
                byte[] data = Encoding.ASCII.GetBytes(new String('A', 32));
                using (Ping sender = new Ping())
                {
                    PingOptions options = new PingOptions();
                    options.Ttl = ttl;

                    for(int i=0; i<tries && !success; i++)
                    {
                        PingReply reply = sender.Send(ipAddress, timeout, data, options);
                        success = reply.Status == IPStatus.Success;
                        if (!success) Thread.Sleep(100);
                    }
                }
            }
            catch
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Reduces the address and mask to a network address with IPv4Helper.GetNetwork and passes
        /// it to the single-argument overload.
        /// </summary>
        public static bool IPv4NetworkExists(IPAddress ipAddress, IPAddress subnetMask)
        {
            if (ipAddress == null) throw new ArgumentNullException();
            if (ipAddress.AddressFamily != AddressFamily.InterNetwork) throw new ArgumentException();
            if (subnetMask == null) throw new ArgumentNullException();
            if (subnetMask.AddressFamily != AddressFamily.InterNetwork) throw new ArgumentException();
            return IPv4NetworkExists(IPv4Helper.GetNetwork(ipAddress, subnetMask));
        }
              
        /// <summary>
        /// Returns true as soon as any IPv4 address on a qualifying adapter gives the same network
        /// through GetNetwork. The comparison is exact, so the argument must already be in the form
        /// GetNetwork returns; the inner and outer breaks stop both loops at the first match.
        /// </summary>
        public static bool IPv4NetworkExists(IPAddress network)
        {
            if (network == null) throw new ArgumentNullException();
            if (network.AddressFamily != AddressFamily.InterNetwork) throw new ArgumentException();
            bool network_found = false;

            foreach (NetworkInterface interfaceCard in NetworkInterface.GetAllNetworkInterfaces())
            {
                // #1: Query Internet adapters, Gigabit Ethernet ones included
                if ((interfaceCard.NetworkInterfaceType & NetworkInterfaceType.Ethernet) != NetworkInterfaceType.Ethernet &&
                    interfaceCard.NetworkInterfaceType != NetworkInterfaceType.GigabitEthernet) continue;

                // #2: Grab only IPv4 adapters
                if (!interfaceCard.Supports(NetworkInterfaceComponent.IPv4)) continue;

                // #3: Grab only up interfaces
                if (interfaceCard.OperationalStatus != OperationalStatus.Up) continue;

                // #4: Compare network mask with adapters
                IPInterfaceProperties interfaceIP = interfaceCard.GetIPProperties();

                foreach (UnicastIPAddressInformation unicastIPAddressInformation in interfaceIP.UnicastAddresses)
                {
                    // We're only dealing with IPv4
                    if (unicastIPAddressInformation.Address.AddressFamily != AddressFamily.InterNetwork) continue;

                    // Grab the Address and subnet mask
                    IPAddress ipAddress = unicastIPAddressInformation.Address;
                    IPAddress interfaceIPMask = unicastIPAddressInformation.IPv4Mask;

                    // Calculate the network
                    IPAddress cardNetwork = IPv4Helper.GetNetwork(ipAddress, interfaceIPMask);

                    network_found |= cardNetwork.Equals(network);
                    if (network_found) break;
                }

                if (network_found) break;
            }

            return network_found;
        }

        /// <summary>
        /// Searches the same filtered adapters as IPv4NetworkExists but matches the address itself,
        /// so only exact equality with an adapter address counts; the mask is checked and passed to
        /// GetNetwork but takes no part in the match.
        /// </summary>
        public static bool IsIPv4AddressAssignedToInterface(IPAddress ipAddress, IPAddress subnetMask)
        {
            if (ipAddress == null) throw new ArgumentNullException();
            if (ipAddress.AddressFamily != AddressFamily.InterNetwork) throw new ArgumentException();
            if (subnetMask == null) throw new ArgumentNullException();
            if (subnetMask.AddressFamily != AddressFamily.InterNetwork) throw new ArgumentException();

            bool found = false;
            IPAddress network = IPv4Helper.GetNetwork(ipAddress, subnetMask);

            foreach (NetworkInterface interfaceCard in NetworkInterface.GetAllNetworkInterfaces())
            {
                // #1: Query Internet adapters, Gigabit Ethernet ones included
                if ((interfaceCard.NetworkInterfaceType & NetworkInterfaceType.Ethernet) != NetworkInterfaceType.Ethernet &&
                    interfaceCard.NetworkInterfaceType != NetworkInterfaceType.GigabitEthernet) continue;

                // #2: Grab only IPv4 adapters
                if (!interfaceCard.Supports(NetworkInterfaceComponent.IPv4)) continue;

                // #3: Grab only up interfaces
                if (interfaceCard.OperationalStatus != OperationalStatus.Up) continue;

                // #4: Compare network mask with adapters
                IPInterfaceProperties interfaceIP = interfaceCard.GetIPProperties();

                foreach (UnicastIPAddressInformation unicastIPAddressInformation in interfaceIP.UnicastAddresses)
                {
                    // We're only dealing with IPv4
                    if (unicastIPAddressInformation.Address.AddressFamily != AddressFamily.InterNetwork) continue;

                    // Grab the Address and subnet mask
                    IPAddress interfaceIPAddress = unicastIPAddressInformation.Address;
                    IPAddress interfaceIPMask = unicastIPAddressInformation.IPv4Mask;

                    // Calculate the network
                    IPAddress cardNetwork = IPv4Helper.GetNetwork(interfaceIPAddress, interfaceIPMask);

                    found |= interfaceIPAddress.Equals(ipAddress);
                    if (found) break;
                }

                if (found) break;
            }

            return found;
        }

        /// <summary>
        /// Unlike the other scans, this one looks at every adapter with no type or status filter
        /// and returns the mask of the first matching address that has one. False, with subnetMask
        /// left null, means no local address matched or none of the matches carried a mask.
        /// </summary>
        public static bool TryGetIPv4InterfaceSubnetMask(IPAddress interfaceAddress, out IPAddress subnetMask)
        {
            if (interfaceAddress == null) throw new ArgumentNullException();
            if (interfaceAddress.AddressFamily != AddressFamily.InterNetwork) throw new ArgumentException();

            subnetMask = null;

            foreach (NetworkInterface interfaceCard in NetworkInterface.GetAllNetworkInterfaces())
            {
                IPInterfaceProperties properties = interfaceCard.GetIPProperties();
                UnicastIPAddressInformationCollection collection = properties.UnicastAddresses;

                foreach(UnicastIPAddressInformation element in collection)
                {
                    IPAddress address = element.Address;

                    if (address.Equals(interfaceAddress))
                    {
                        if (element.IPv4Mask != null)
                        {
                            subnetMask = element.IPv4Mask;
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        #endregion
    }
}
