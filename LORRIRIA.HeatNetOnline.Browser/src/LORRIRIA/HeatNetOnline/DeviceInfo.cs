/*
 * Asks one device for its identity over UDP on a background thread and passes the parsed result to
 * a callback. Read starts a worker thread only when none is running. The worker calls GetUdpInfo,
 * which sends one request datagram and waits for one reply, and retries until three attempts have
 * failed. It then invokes the callback with the parsed DeviceInfo, or with null. Stop cancels the
 * token and briefly joins the worker. m_lock guards m_thread, which both Stop and the ending
 * worker clear.
 */
using System;
using System.Text;
using System.Threading;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace LORRIRIA.HeatNetOnline
{
    /// <summary>
    /// Device Information data structure
    /// </summary>
    public class DeviceInfo
    {
        /// <summary>
        /// Filled from the first field after the message header, separate from ProductVersion,
        /// which comes from the later major and minor fields.
        /// </summary>
        public ushort Version;
        public ushort ProductID;
        public String ProductName = String.Empty;
        /// <summary>
        /// Defaults keep these non-null. A response that fails to parse partway is dropped by
        /// TryParse, so callers never see a half-filled instance.
        /// </summary>
        public System.Version ProductVersion = new System.Version();
        /// <summary>
        /// Both ports are as reported by the device; the dialog shows ExternalPort only when it
        /// differs.
        /// </summary>
        public ushort InternalPort;
        public ushort ExternalPort;
    }

    /// <summary>
    /// Retrieves device information via UDP (RFC 768)
    /// </summary>
    public class DeviceInfoReader
    {
        /// <summary>
        /// Every request is sent to this port on the device's address.
        /// </summary>
        public const ushort UdpPort = 1024;
        /// <summary>
        /// Bounds each Receive call and also how long Stop waits in Join.
        /// </summary>
        private const int UdpReceiveTimeout = 1000;     // milliseconds
        private const int MaxUdpAttempts = 3;

        /// <summary>
        /// Non-null while a read is in progress; always read and written under m_lock.
        /// </summary>
        private Thread m_thread;
        private object m_lock = new object();
        /// <summary>
        /// Replaced on each Read, so a source cancelled by an earlier Stop is not reused.
        /// </summary>
        private CancellationTokenSource m_threadCancel = new CancellationTokenSource();

        /// <summary>
        /// Send UDP packet
        /// </summary>
        /// <param name="address"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        private bool GetUdpInfo(IPAddress address, out DeviceInfo info)
        {
            // A fresh client is created per attempt. Any exception, including a receive timeout,
            // leaves info null and yields false.
            UdpClient udpClient = null;
            info = null;

            try
            {
                udpClient = new UdpClient();
                udpClient.Client.ReceiveTimeout = UdpReceiveTimeout;

                // datagram data
                DeviceInfoRequest msgRequest = new DeviceInfoRequest();
                byte[] datagram = msgRequest.GetDatagram();

                // send request and get response
                IPEndPoint endpoint = new IPEndPoint(address, UdpPort);
                udpClient.Send(datagram, datagram.Length, endpoint);
                // Receive blocks for at most UdpReceiveTimeout and throws on timeout. endpoint is
                // overwritten with the sender of the datagram that arrives.
                datagram = udpClient.Receive(ref endpoint);

                // parse response
                DeviceInfoResponse msgResponse;
                if (DeviceInfoResponse.TryParse(datagram, out msgResponse))
                    info = msgResponse.Info;
            }
            // exceptions aren't critical in this case
            catch (Exception) { }

            // Closing sits outside the try so the socket is released on both success and failure.
            if (udpClient != null)
                udpClient.Close();

            return (info != null);
        }

        /// <summary>
        /// Background thread read device info over UDP.
        /// </summary>
        /// <param name="callback"></param>
        private void ReadThread(IPAddress address, Action<DeviceInfo> callback, CancellationToken token)
        {
            // retry attempt
            int attempt = 1;
            DeviceInfo info;

            // thread loop
            bool exit = (address == null);
            // attempt starts at 1. Three failures move it to 2, 3, then 4, and 4 > MaxUdpAttempts,
            // so the callback gets null after three failed exchanges.
            while (!exit)
            {
                try
                {
                    // Cancellation is checked only between attempts; an attempt already in Receive
                    // runs until its timeout.
                    token.ThrowIfCancellationRequested();

                    // check for device info
                    if (GetUdpInfo(address, out info))
                    {
                        callback.Invoke(info);
                        exit = true;
                    }
                    else
                    {
                        attempt++;
                        if (attempt > MaxUdpAttempts)
                        {
                            callback.Invoke(null);
                            exit = true;
                        }
                    }
                }
                catch (ThreadAbortException)
                {
                    // Clears the abort request so the thread leaves the loop normally and still
                    // runs the m_thread cleanup below.
                    Thread.ResetAbort();
                    exit = true;
                }
                catch (OperationCanceledException)
                {
                    exit = true;
                }
                catch {}
            }

            // Clearing the reference lets a later Read start a new thread.
            lock (m_lock)
            {
                m_thread = null;
            }
        }

        /// <summary>
        /// Read device information in background
        /// </summary>
        /// <param name="device"></param>
        /// <param name="callback"></param>
        public void Read(Device device, Action<DeviceInfo> callback)
        {
            // Both arguments are required; the callback is invoked unconditionally on the worker
            // thread.
            if (device == null)
                throw new ArgumentNullException();

            if (callback == null)
                throw new ArgumentNullException();

            lock (m_lock)
            {
                // A Read made while a thread is running is ignored, and its callback is never
                // called.
                if (m_thread == null)
                {
                    m_threadCancel = new CancellationTokenSource();
                    m_thread = new Thread(() => ReadThread(device.IPAddress, callback, m_threadCancel.Token));
                    m_thread.IsBackground = true;
                    // Background, so an unfinished read does not keep the process alive at exit.
                    m_thread.Priority = ThreadPriority.BelowNormal;
                    m_thread.Start();
                }
            }
        }

        public void Stop()
        {
            Thread thread = null;
            lock (m_lock)
            {
                if (m_thread != null)
                {
                    // A thread that has already finished needs no cancel or join; only the
                    // reference is cleared.
                    if (m_thread.IsAlive)
                    {
                        m_threadCancel.Cancel();
                        thread = m_thread;
                    }

                    // Cleared even if the join below times out, so the old thread may still finish
                    // and call the callback afterwards.
                    m_thread = null;
                }
            }

            // Joined outside the lock, which the thread takes as it ends. Waits up to one receive
            // timeout, since a thread blocked in Receive can only see the cancel after it returns.
            if (thread != null)
                thread.Join(UdpReceiveTimeout);
        }

        /// <summary>
        /// UDP message base class.
        /// </summary>
        private class DeviceInfoMessage : UdpMessage
        {
            // message prefix
            public const string Prefix = "heatnet";
            /// <summary>
            /// Set from the constructor when writing a request, or from the datagram when reading.
            /// </summary>
            private ushort m_messageID;

            protected DeviceInfoMessage() { }

            protected DeviceInfoMessage(ushort messageID)
            {
                m_messageID = messageID;
            }

            /// <summary>
            /// Read message entry
            /// </summary>
            /// <param name="reader"></param>
            protected override bool Read(BinaryReader reader)
            {
                // Each field is guarded by a remaining-byte check, so a short datagram returns
                // false rather than throwing. The prefix bytes are skipped, not compared.
                if (BytesLeft(reader) < Prefix.Length)
                    return false;

                reader.ReadBytes(Prefix.Length);

                if (BytesLeft(reader) < 2)
                    return false;

                m_messageID = NetworkToHostOrder(reader.ReadUInt16());
                return true;
            }

            /// <summary>
            /// Write (i.e. request) entry
            /// </summary>
            /// <param name="writer"></param>
            protected override void Write(BinaryWriter writer)
            {
                byte[] name = Encoding.ASCII.GetBytes(Prefix);
                writer.Write(name, 0, name.Length);
                // A request is the ASCII prefix followed by the 2-byte ID: 7 + 2 = 9 bytes,
                // matching Length.
                writer.Write(HostToNetworkOrder(m_messageID));
            }

            /// <summary>
            /// Parses only the shared header, so the result carries just the message ID.
            /// </summary>
            public static bool TryParse(byte[] datagram, out DeviceInfoMessage result)
            {
                result = null;
                DeviceInfoMessage tmpResult = new DeviceInfoMessage();

                try
                {
                    MemoryStream stream = new MemoryStream(datagram);
                    BinaryReader reader = new BinaryReader(stream);

                    if (tmpResult.Read(reader))
                        result = tmpResult;
                }
                catch {}

                return (result != null);
            }

            public override int Length { get { return (Prefix.Length + 2); } }
            public ushort MessageID { get { return m_messageID; } }
        }

        /// <summary>
        /// UDP Device Information Request Message Class
        /// </summary>
        private class DeviceInfoRequest : DeviceInfoMessage
        {
            /// <summary>
            /// The ID the device receives in every request.
            /// </summary>
            public DeviceInfoRequest() : base(0x0001) { }
        }

        /// <summary>
        /// UDP Device Information Response Message Class
        /// </summary>
        private class DeviceInfoResponse : DeviceInfoMessage
        {
            // max size of name field
            private const int MaxNameLength = 100;
            private DeviceInfo m_info = new DeviceInfo();

            /// <summary>
            /// The ID given here is replaced by whatever the datagram carries when Read runs.
            /// </summary>
            private DeviceInfoResponse() : base(0x0000) { }

            protected override bool Read(BinaryReader reader)
            {
                if (!base.Read(reader))
                    return false;

                if (BytesLeft(reader) < 2)
                    return false;
                m_info.Version = NetworkToHostOrder(reader.ReadUInt16());

                if (BytesLeft(reader) < 2)
                    return false;
                m_info.ProductID = NetworkToHostOrder(reader.ReadUInt16());

                // The name is a fixed 100-byte field. Trailing NULs are trimmed, so "ABC" followed
                // by 97 zero bytes becomes "ABC".
                if (BytesLeft(reader) < MaxNameLength)
                    return false;
                byte[] name = reader.ReadBytes(MaxNameLength);
                m_info.ProductName = Encoding.ASCII.GetString(name).TrimEnd(new char[] { '\0' });

                // major.minor packed into 2 bytes each
                if (BytesLeft(reader) < 4)
                    return false;
                ushort major, minor;
                major = NetworkToHostOrder(reader.ReadUInt16());
                minor = NetworkToHostOrder(reader.ReadUInt16());
                // Each part is a 16-bit value, so a device sending 3 and 7 yields 3.7, which the
                // dialog shows as "3.07".
                m_info.ProductVersion = new System.Version(major, minor);

                // A full response is at least 7 + 2 + 2 + 2 + 100 + 4 + 4 = 121 bytes; any bytes
                // after the ports are ignored.
                if (BytesLeft(reader) < 4)
                    return false;
                m_info.InternalPort = NetworkToHostOrder(reader.ReadUInt16());
                m_info.ExternalPort = NetworkToHostOrder(reader.ReadUInt16());
                return true;
            }

            /// <summary>
            /// Returns false with a null result on short or malformed data; any exception from
            /// reading is swallowed here.
            /// </summary>
            public static bool TryParse(byte[] datagram, out DeviceInfoResponse result)
            {
                result = null;
                DeviceInfoResponse tmpResult = new DeviceInfoResponse();

                try
                {
                    MemoryStream stream = new MemoryStream(datagram);
                    BinaryReader reader = new BinaryReader(stream);

                    if (tmpResult.Read(reader))
                        result = tmpResult;
                }
                catch {}

                return (result != null);
            }

            public DeviceInfo Info { get { return m_info; } }
        }
    }
}
