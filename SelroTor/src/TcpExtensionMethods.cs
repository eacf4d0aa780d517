using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace SelroTor
{
    /// <summary>
    /// The state of a TcpClient's connection as the system's connection table shows it.
    /// </summary>
    internal static class TcpExtensionMethods
    {
        /// <summary>
        /// Looks the client's local and remote end points up among the active TCP connections.
        /// Returns TcpState.Unknown, with the reason in info, when the client is closed or its
        /// connection is no longer listed.
        /// </summary>
        public static TcpState GetState(this TcpClient tcpClient, out string info)
        {
            try
            {
                if (tcpClient == null || tcpClient.Client == null || !tcpClient.Client.Connected)
                {
                    info = "not connected";
                    return TcpState.Unknown;
                }

                IPEndPoint local = (IPEndPoint)tcpClient.Client.LocalEndPoint;
                IPEndPoint remote = (IPEndPoint)tcpClient.Client.RemoteEndPoint;

                TcpConnectionInformation connection = IPGlobalProperties.GetIPGlobalProperties()
                    .GetActiveTcpConnections()
                    .FirstOrDefault(c => c.LocalEndPoint.Equals(local) && c.RemoteEndPoint.Equals(remote));

                if (connection == null)
                {
                    info = string.Format("{0} -> {1}: not listed", local, remote);
                    return TcpState.Unknown;
                }

                info = string.Format("{0} -> {1}: {2}", local, remote, connection.State);
                return connection.State;
            }
            catch (Exception e)
            {
                info = e.Message;
                return TcpState.Unknown;
            }
        }
    }
}
