using System;
using System.Net;
using System.Net.Sockets;

namespace LORRIRIA.HeatNetOnline
{
    public static class IPAddressHelper
    {
        public static IPAddress Copy(this IPAddress address)
        {
            if (address == null) throw new ArgumentNullException();
            // Builds a new instance from the address bytes, so the result never shares state with
            // the source; an IPv6 address keeps its scope id. A null address throws.
            if (address.AddressFamily == AddressFamily.InterNetworkV6) return new IPAddress(address.GetAddressBytes(), address.ScopeId);
            return new IPAddress(address.GetAddressBytes());
        }
    }
}
