using System;
using System.Net;
using System.Net.Sockets;

namespace LORRIRIA.HeatNetOnline
{
    public static class UdpClientHelper
    {
        // Methods
        public static bool TryReceive(this UdpClient udp, int timeout, 
                                      out byte[] datagram, ref IPEndPoint remoteEP)
        {
            // Only a timeout counts as "no datagram"; any other socket error is rethrown. The
            // previous receive timeout is put back either way.
            if (udp == null)
                throw new ArgumentNullException();

            datagram = null;

            // The socket's own timeout is swapped for this call only and restored afterwards.
            int oldReceiveTimeout = udp.Client.ReceiveTimeout;
            udp.Client.ReceiveTimeout = timeout;
            try
            {
                datagram = udp.Receive(ref remoteEP);
            }
            catch (SocketException ex)
            {
                if (ex.SocketErrorCode != SocketError.TimedOut)
                    throw ex;
            }
            finally
            {
                udp.Client.ReceiveTimeout = oldReceiveTimeout;
            }

            return (datagram != null);
        }
    }
}
