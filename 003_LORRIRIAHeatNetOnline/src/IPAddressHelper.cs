using System;
using System.Net;

namespace LORRIRIA.HeatNetOnline
{
    public static class IPAddressHelper
    {
        public static IPAddress Copy(this IPAddress address)
        {
            if (address == null) throw new ArgumentNullException();
            // Builds a new instance from the address bytes, so the result never shares state with
            // the source; a null address throws.
            return new IPAddress(address.GetAddressBytes());
        }
    }
}
