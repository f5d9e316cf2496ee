/*
 * Serves as the base class for UDP message types that serialize themselves. A subclass overrides
 * Length to give its size in bytes and Write to emit its fields through a BinaryWriter;
 * GetDatagram allocates exactly Length bytes and has Write fill them. Read, which reports success,
 * is the overridable parsing counterpart, and BytesLeft and the byte-order helpers support fields
 * kept in network (big-endian) order.
 */
using System.IO;
using System.Net;

namespace LORRIRIA.HeatNetOnline
{
    public class UdpMessage
    {
        // Fields and properties
        public virtual int Length
        {
            get
            {
                return 0;
            }
        }
        // Constructors
        protected UdpMessage()
        {
        }

        // Methods
        protected long BytesLeft(BinaryReader reader)
        {
            return (reader.BaseStream.Length - reader.BaseStream.Position);
        }

        protected short HostToNetworkOrder(short value)
        {
            return IPAddress.HostToNetworkOrder(value);
        }

        protected ushort HostToNetworkOrder(ushort value)
        {
            // IPAddress offers only signed overloads, so unsigned values go through the signed
            // type of the same width. In the default unchecked context the bit pattern is kept.
            return (ushort)IPAddress.HostToNetworkOrder((short)value);
        }

        protected int HostToNetworkOrder(int value)
        {
            return IPAddress.HostToNetworkOrder(value);
        }

        protected uint HostToNetworkOrder(uint value)
        {
            return (uint)IPAddress.HostToNetworkOrder((int)value);
        }

        protected long HostToNetworkOrder(long value)
        {
            return IPAddress.HostToNetworkOrder(value);
        }

        protected ulong HostToNetworkOrder(ulong value)
        {
            return (ulong)IPAddress.HostToNetworkOrder((long)value);
        }

        protected short NetworkToHostOrder(short value)
        {
            return IPAddress.NetworkToHostOrder(value);
        }

        protected ushort NetworkToHostOrder(ushort value)
        {
            return (ushort)IPAddress.NetworkToHostOrder((short)value);
        }

        protected int NetworkToHostOrder(int value)
        {
            return IPAddress.NetworkToHostOrder(value);
        }

        protected uint NetworkToHostOrder(uint value)
        {
            return (uint)IPAddress.NetworkToHostOrder((int)value);
        }

        protected long NetworkToHostOrder(long value)
        {
            return IPAddress.NetworkToHostOrder(value);
        }

        protected ulong NetworkToHostOrder(ulong value)
        {
            return (ulong)IPAddress.NetworkToHostOrder((long)value);
        }

        /// <summary>
        /// The base implementation reads nothing and reports success.
        /// </summary>
        protected virtual bool Read(BinaryReader reader)
        {
            return true;
        }

        protected virtual void Write(BinaryWriter writer)
        {
        }


        // Methods
        public byte[] GetDatagram()
        {
            // A MemoryStream over a given array cannot grow, so Write going past Length throws,
            // and any bytes it leaves unwritten stay zero. The base Length of 0 gives an empty
            // datagram.
            byte[] buffer = new byte[this.Length];
            MemoryStream output = new MemoryStream(buffer);
            BinaryWriter writer = new BinaryWriter(output);
            this.Write(writer);
            return buffer;
        }
    }
}
