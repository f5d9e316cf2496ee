/*
 * Converts 16- and 32-bit integers between host byte order and big-endian network order by
 * delegating to IPAddress. Unsigned values are cast to the signed type of the same width,
 * converted, and cast back, which keeps the bit pattern in an unchecked context.
 */
using System;

namespace LORRIRIA.HeatNetOnline
{
  public static class Endian
  {
    public static Int16 HostToNetwork(Int16 value) { return System.Net.IPAddress.HostToNetworkOrder(value); }
    /// <summary>
    /// Example: on a little-endian host, 0x1234 becomes 0x3412; on a big-endian host it is returned
    /// unchanged.
    /// </summary>
    public static UInt16 HostToNetwork(UInt16 value) { return (UInt16)System.Net.IPAddress.HostToNetworkOrder((Int16)value); }

    public static Int32 HostToNetwork(Int32 value) { return System.Net.IPAddress.HostToNetworkOrder(value); }
    public static UInt32 HostToNetwork(UInt32 value) { return (UInt32)System.Net.IPAddress.HostToNetworkOrder((Int32)value); }

    public static Int16 NetworkToHost(Int16 value) { return System.Net.IPAddress.NetworkToHostOrder(value); }
    public static UInt16 NetworkToHost(UInt16 value) { return (UInt16)System.Net.IPAddress.NetworkToHostOrder((Int16)value); }

    public static Int32 NetworkToHost(Int32 value) { return System.Net.IPAddress.NetworkToHostOrder(value); }
    public static UInt32 NetworkToHost(UInt32 value) { return (UInt32)System.Net.IPAddress.NetworkToHostOrder((Int32)value); }
  }
}
