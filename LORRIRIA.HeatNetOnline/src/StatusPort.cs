/*
 * Builds and parses the messages of a small binary status protocol tied to port 1024. Every
 * message begins with a MessageHeader, the seven ASCII bytes of "heatnet" followed by a two-byte
 * message ID passed through the Endian helper. A ReadStdio request is just that header, and its
 * response adds a two-byte length and up to 256 ASCII characters. Parsing reads forward from the
 * stream's current position and returns false, with a null result, on a wrong prefix or too few
 * bytes.
 */
using System;
using System.Text;
using System.IO;

namespace LORRIRIA.HeatNetOnline
{
    public static class StatusPort
    {
        #region Constant(s)

        // Network
        public const ushort Port = 1024;

        #endregion

        #region Message Class(es)

        // Message Classes
        public class MessageHeader
        {
            public const string MessagePrefix = "heatnet";

            /// <summary>
            /// Defaults to None (0xFFFF) when no ID is given, as with the parameterless constructor
            /// that TryParse uses.
            /// </summary>
            private ushort m_messageID = (ushort)StatusPort.MessageID.None;

            public MessageHeader() { }
            public MessageHeader(MessageID messageID) { m_messageID = (ushort)messageID; }

            public byte[] GetBytes()
            {
                MemoryStream stream = new MemoryStream();
                Write(stream);
                return stream.ToArray();
            }

            /// <summary>
            /// Writes at the stream's current position: the prefix bytes with no length in front,
            /// then the ID converted by Endian.HostToNetwork, nine bytes in all.
            /// </summary>
            public void Write(MemoryStream stream)
            {
                BinaryWriter binStream = new BinaryWriter(stream);

                binStream.Write(Encoding.ASCII.GetBytes(MessagePrefix));
                binStream.Write(Endian.HostToNetwork(m_messageID));
            }

            /// <summary>
            /// On false the stream position has already moved past whatever bytes were read.
            /// </summary>
            public static bool TryParse(MemoryStream stream, out MessageHeader value)
            {
                value = null;

                if (stream == null) throw new ArgumentNullException();

                MessageHeader header = new MessageHeader();
                BinaryReader binStream = new BinaryReader(stream);

                if (StreamHelper.BytesLeft(binStream) < MessagePrefix.Length) return false;
                
                // Extract the Prefix
                byte[] prefix = binStream.ReadBytes(MessagePrefix.Length);
                // The prefix must match exactly, case included.
                if (Encoding.ASCII.GetString(prefix) != MessagePrefix) return false;

                // Extract the Message ID
                if (StreamHelper.BytesLeft(binStream) < sizeof(ushort)) return false;
                // Endian.NetworkToHost reverses the conversion applied in Write.
                header.m_messageID = Endian.NetworkToHost(binStream.ReadUInt16());

                value = header;
                return true;
            }

            public ushort MessageID { get { return m_messageID; } }
        }

        /// <summary>
        /// Base of all messages; it only owns the header, and its protected internal constructors
        /// restrict creation to subclasses and this assembly.
        /// </summary>
        public class Message
        {
            private MessageHeader m_header = null;

            protected internal Message()
            {
                m_header = new MessageHeader(MessageID.None);
            }

            protected internal Message(MessageID messageID)
            {
                m_header = new MessageHeader(messageID);
            }

            protected internal Message(MessageHeader header)
            {
                if (header == null) throw new ArgumentNullException();
                m_header = header;
            }

            public MessageHeader Header { get { return m_header; } }
        }

        public class ReadStdioRequest : Message
        {
            #region Constructor(s)

            public ReadStdioRequest() :
                base(MessageID.ReadStdio)
            {
            }

            #endregion

            /// <summary>
            /// The request has no body, so this writes nothing and the whole message is the nine
            /// header bytes carrying ID 0.
            /// </summary>
            public void Write(MemoryStream stream)
            {
            }

            public byte[] GetBytes()
            {
                MemoryStream stream = new MemoryStream();
                this.Header.Write(stream);
                Write(stream);
                return stream.ToArray();
            }
        }

        public class ReadStdioResponse : Message
        {
            public const int MaxTextLength = 256;

            #region Public Method(s)

            /// <summary>
            /// Reads a header, then a length, then that many ASCII bytes. Example: a length of 5
            /// means 9 + 2 + 5 = 16 bytes in all; a length above 256, or fewer bytes than
            /// announced, gives false. The header's ID is not checked here.
            /// </summary>
            public static bool TryParse(MemoryStream stream, out ReadStdioResponse value)
            {
                value = null;

                if (stream == null) throw new ArgumentNullException();

                // Extract the message header
                MessageHeader header;
                if (!MessageHeader.TryParse(stream, out header)) return false;

                ReadStdioResponse response = new ReadStdioResponse(header);
                BinaryReader binStream = new BinaryReader(stream);

                // Extract Length
                if (StreamHelper.BytesLeft(binStream) < sizeof(ushort)) return false;
                response.m_length = Endian.NetworkToHost(binStream.ReadUInt16());
                if (response.m_length > MaxTextLength) return false;

                // Extract Data
                if (StreamHelper.BytesLeft(binStream) < response.m_length) return false;
                byte[] data = binStream.ReadBytes(response.m_length);
                response.m_data = Encoding.ASCII.GetString(data);

                value = response;
                return true;
            }

            #endregion

            #region Private Constructor(s)

            /// <summary>
            /// Private, so instances come only from TryParse.
            /// </summary>
            private ReadStdioResponse(MessageHeader header) :
                base(header)
            {
            }

            #endregion

            #region Public Propert(ies)

            public ushort Length { get { return m_length; } }
            public string Data { get { return m_data; } }

            #endregion

            #region Private Field(s)

            private ushort m_length;
            private string m_data;

            #endregion
        }

        #endregion

        #region Enumeration(s)

        /// <summary>
        /// Stored in headers as a ushort; None marks a header built without an ID.
        /// </summary>
        public enum MessageID : ushort
        {
            ReadStdio = 0,  // Read STDIO
            None = 0xFFFF,
        }

        #endregion
    }
}
