/*
 * Parses, classifies and converts IPv4 addresses and subnet masks. Addresses are handled either as
 * the four bytes from GetAddressBytes, first octet first, or as one big-endian uint from ToUInt32.
 * Masking works byte by byte, while range tests, mask validation and prefix counting go through
 * the uint. Read-only class masks and range bounds are set once in the static constructor, and
 * GetClassMask, IsLinkLocal and IsMulticast read them. Most methods taking an IPAddress throw
 * ArgumentNullException for null and ArgumentException for a non-IPv4 address.
 */
using System;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.Sockets;

namespace LORRIRIA.HeatNetOnline
{
    public static class IPv4Helper
    {
        // Fields
        public static readonly IPAddress DefaultClassASubnetMask;
        public static readonly IPAddress DefaultClassBSubnetMask;
        public static readonly IPAddress DefaultClassCSubnetMask;
        public static readonly IPAddress MaxLinkLocalAddress;
        public static readonly IPAddress MaxMulticastAddress;
        public static readonly IPAddress MinLinkLocalAddress;
        public static readonly IPAddress MinMulticastAddress;

        // Methods
        static IPv4Helper()
        {
            DefaultClassASubnetMask = IPAddress.Parse("255.0.0.0");
            DefaultClassBSubnetMask = IPAddress.Parse("255.255.0.0");
            DefaultClassCSubnetMask = IPAddress.Parse("255.255.255.0");
            MinLinkLocalAddress = IPAddress.Parse("169.254.1.0");
            MaxLinkLocalAddress = IPAddress.Parse("169.254.254.255");
            MinMulticastAddress = IPAddress.Parse("224.0.0.0");
            MaxMulticastAddress = IPAddress.Parse("239.255.255.255");
        }

        public static string Compress(string ip)
        {
            if (ip == null)
                throw new ArgumentNullException();

            if (ip.Length > 1)
            {
                StringBuilder sb = new StringBuilder(ip.Length);
                // Holds the last character kept, not the last one read, so after a dropped zero
                // the next zero still counts as leading.
                char prevChar = '\0';
                for (int i = 0; i < ip.Length; i++)
                {
                    char ch = ip[i];
                    char nextChar = ((i < (ip.Length - 1)) ? ip[i + 1] : '\0');
                    bool stripZero = false;
                    if (ch == '0')
                    {
                        // A zero is dropped only when no digit was kept before it and a digit
                        // follows. The last zero of "000" stays because the next '.' or the end
                        // marker '\0' is not a digit.
                        stripZero = (!char.IsDigit(prevChar) && char.IsDigit(nextChar));
                    }
                    if (!stripZero)
                    {
                        sb.Append(ch);
                        prevChar = ch;
                    }
                }
                ip = sb.ToString();
            }
            return ip;
        }

        public static IPAddress GetHost(IPAddress address, IPAddress mask)
        {
            if (address == null)
                throw new ArgumentNullException();
            if (!IPv4Helper.IsIPv4Address(address))
                throw new ArgumentException();
            if (mask == null)
                throw new ArgumentNullException();
            if (!IPv4Helper.IsIPv4Address(mask))
                throw new ArgumentException();

            byte[] bytes = address.GetAddressBytes();
            byte[] maskBytes = mask.GetAddressBytes();

            if (bytes.Length != maskBytes.Length)
                throw new ArgumentException();

            for (int i = 0; i < bytes.Length; i++)
                bytes[i] &= (byte)~maskBytes[i];

            return new IPAddress(bytes);
        }

        public static IPAddress GetNetwork(IPAddress address, IPAddress mask)
        {
            if (address == null)
                throw new ArgumentNullException();
            if (!IPv4Helper.IsIPv4Address(address))
                throw new ArgumentException();
            if (mask == null)
                throw new ArgumentNullException();
            if (!IPv4Helper.IsIPv4Address(mask))
                throw new ArgumentException();

            byte[] bytes = address.GetAddressBytes();
            byte[] maskBytes = mask.GetAddressBytes();

            if (bytes.Length != maskBytes.Length)
                throw new ArgumentException();

            for (int i = 0; i < bytes.Length; i++)
                bytes[i] &= maskBytes[i];

            return new IPAddress(bytes);
        }

        /// <summary>
        /// Reads the leading bits of the first octet: 0 gives A, 10 gives B, 110 gives C, 1110
        /// gives D and 1111 gives E. For 172 (binary 10101100) the 128 bit is set and the 64 bit is
        /// clear, so the result is B.
        /// </summary>
        public static IPv4AddressClass GetClass(IPAddress address)
        {
            if (address == null)
                throw new ArgumentNullException();
            if (address.AddressFamily != AddressFamily.InterNetwork)
                throw new ArgumentException();

            byte[] bytes = address.GetAddressBytes();
            byte firstOctet = bytes[0];

            if ((firstOctet & 128) == 0)
                return IPv4AddressClass.A;
            else if ((firstOctet & 64) == 0)
                return IPv4AddressClass.B;
            else if ((firstOctet & 32) == 0)
                return IPv4AddressClass.C;
            else if ((firstOctet & 16) == 0)
                return IPv4AddressClass.D;
            else
                return IPv4AddressClass.E;
        }

        /// <summary>
        /// Classes without a default mask (D, E or any other value) get IPAddress.Any, which is
        /// 0.0.0.0.
        /// </summary>
        public static IPAddress GetClassMask(IPv4AddressClass networkClass)
        {
            switch (networkClass)
            {
                case IPv4AddressClass.A:
                    return DefaultClassASubnetMask;
                case IPv4AddressClass.B:
                    return DefaultClassBSubnetMask;
                case IPv4AddressClass.C:
                    return DefaultClassCSubnetMask;
                default:
                    return IPAddress.Any;
            }
        }

        public static int GetSubnetPrefix(IPAddress mask)
        {
            if (mask == null)
                throw new ArgumentNullException();
            if (!IPv4Helper.IsIPv4Address(mask))
                throw new ArgumentException();
            if (!IsValidMask(mask))
                throw new ArgumentException();

            uint ip = ToUInt32(mask);
            int prefix = 0;
            for (int i = 0; i <= 0x1f; i++)
            {
                if ((ip & 0x80000000) == 0)
                    return prefix;

                prefix++;
                ip = ip << 1;
            }
            return prefix;
        }

        public static bool IsIPv4Address(IPAddress address)
        {
            if (address == null)
                throw new ArgumentNullException();

            return (address.AddressFamily == AddressFamily.InterNetwork);
        }

        public static bool IsInNetwork(IPAddress ipv4Address, IPAddress ipv4Network, IPAddress ipv4Mask)
        {
            if (ipv4Address == null)
                throw new ArgumentNullException();
            if (ipv4Network == null)
                throw new ArgumentNullException();
            if (ipv4Mask == null)
                throw new ArgumentNullException();

            if (ipv4Address.AddressFamily != AddressFamily.InterNetwork)
                return false;
            if (ipv4Network.AddressFamily != AddressFamily.InterNetwork)
                return false;
            if (ipv4Mask.AddressFamily != AddressFamily.InterNetwork)
                return false;

            byte[] ip = ipv4Address.GetAddressBytes();
            byte[] mask = ipv4Mask.GetAddressBytes();
            byte[] network = ipv4Network.GetAddressBytes();

            bool net = true;
            for (int i = 0; i < network.Length; i++)
            {
                net &= (network[0] == (ip[0] & mask[0]));
                net &= (network[1] == (ip[1] & mask[1]));
                net &= (network[2] == (ip[2] & mask[2]));
                net &= (network[3] == (ip[3] & mask[3]));
            }
            return net;
        }

        public static bool IsInRange(IPAddress minAddress, IPAddress maxAddress, IPAddress address)
        {
            if (minAddress == null)
                throw new ArgumentNullException();
            if (!IPv4Helper.IsIPv4Address(minAddress))
                throw new ArgumentException();
            if (maxAddress == null)
                throw new ArgumentNullException();
            if (!IPv4Helper.IsIPv4Address(maxAddress))
                throw new ArgumentException();

            uint minValue = ToUInt32(minAddress);
            uint maxValue = ToUInt32(maxAddress);
            uint value = ToUInt32(address);

            return ((minValue <= value) && (value <= maxValue));
        }

        public static bool IsBroadcast(IPAddress address)
        {
            if (address == null)
                throw new ArgumentNullException();
            if (!IPv4Helper.IsIPv4Address(address))
                throw new ArgumentException();

            byte[] bytes = address.GetAddressBytes();

            return (bytes[0] == 255);
        }

        public static bool IsLinkLocal(IPAddress address)
        {
            if (address == null)
                throw new ArgumentNullException();
            if (!IPv4Helper.IsIPv4Address(address))
                throw new ArgumentException();

            return IsInRange(MinLinkLocalAddress, MaxLinkLocalAddress, address);
        }

        public static bool IsMulticast(IPAddress address)
        {
            if (address == null)
                throw new ArgumentNullException();
            if (!IPv4Helper.IsIPv4Address(address))
                throw new ArgumentException();
            return IsInRange(MinMulticastAddress, MaxMulticastAddress, address);
        }

        public static bool IsValidMask(IPAddress mask)
        {
            if (mask == null)
                throw new ArgumentNullException();
            if (!IPv4Helper.IsIPv4Address(mask))
                throw new ArgumentException();

            uint ip = ToUInt32(mask);

            if ((ip & 0x80000000) == 0)
                return false; // this bit must be a 1 always

            if ((ip & 0x00000001) != 0)
                return false; // this bit must be a 0 always

            // Bits 1 to 30 are scanned from low to high. Zeros are allowed until the first one
            // appears, and after that every higher bit must be one.
            bool foundFirst = false;
            for (int i = 1; i <= 0x1e; i++)
            {
                ip >>= 1;
                if ((ip & 0x01) == 0x01)
                {
                    // bit is 1
                    foundFirst = true;
                }
                else if (foundFirst)
                {
                    // bit is 0, but we previously found a 1
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Works as the inverse of ToUInt32: the low byte becomes the last octet, so 0xC0A8010A
        /// gives 192.168.1.10.
        /// </summary>
        public static IPAddress FromUInt32(uint address)
        {
            byte[] bytes = new byte[4];

            for (int i = (bytes.Length - 1); i >= 0; i--)
            {
                bytes[i] = (byte)(address & 0xFF);
                address >>= 8;
            }

            return new IPAddress(bytes);
        }

        public static string ToString(IPAddress address, string format)
        {
            if (address == null)
                throw new ArgumentNullException();
            if (!IPv4Helper.IsIPv4Address(address))
                throw new ArgumentException();
            if (format == null)
                throw new ArgumentNullException();

            byte[] bytes = address.GetAddressBytes();

            switch (format)
            {
                case "DD":
                    if (!IPv4Helper.IsIPv4Address(address))
                        throw new ArgumentException();
                    return string.Format("{0}.{1}.{2}.{3}", bytes[0], bytes[1], bytes[2], bytes[3]);
                case "DD3":
                    if (!IPv4Helper.IsIPv4Address(address))
                        throw new ArgumentException();
                    return string.Format("{0:000}.{1:000}.{2:000}.{3:000}", bytes[0], bytes[1], bytes[2], bytes[3]);
                case "DH":
                    if (!IPv4Helper.IsIPv4Address(address))
                        throw new ArgumentException();
                    return string.Format("0x{0:X2}.0x{1:X2}.0x{2:X2}.0x{3:X2}", bytes[0], bytes[1], bytes[2], bytes[3]);
                default:
                    return address.ToString();
            }
        }

        public static uint ToUInt32(IPAddress address)
        {
            if (address == null)
                throw new ArgumentNullException();
            if (!IPv4Helper.IsIPv4Address(address))
                throw new ArgumentException();

            uint ip = 0;
            byte[] bytes = address.GetAddressBytes();
            for (int i = 0; i < 4; i++)
            {
                ip <<= 8;
                ip |= bytes[i];
            }

            return ip;
        }

        public static string NetworkToString(IPAddress network)
        {
            if (network == null)
                throw new ArgumentNullException();
            if (!IPv4Helper.IsIPv4Address(network))
                throw new ArgumentException();

            byte[] bytes = network.GetAddressBytes();
            StringBuilder str = new StringBuilder(20);
            // Stays true only while every octet seen from the right is zero. The first nonzero
            // octet ends it, so inner zeros print as "0".
            bool zeroMode = true;

            for (int i = (bytes.Length - 1); i >= 0; i--)
            {
                byte value = bytes[i];
                if (value != 0)
                    zeroMode = false;

                if (str.Length > 0)
                    str.Insert(0, ".");
                str.Insert(0, zeroMode ? "x" : value.ToString());
            }
            return str.ToString();
        }
    }
}
