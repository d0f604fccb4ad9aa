/*
 * Serves a fixed HTTP reply over TLS on a loopback port chosen by the system, from one background
 * thread that handles connections one at a time. Each connection is authenticated with the
 * certificate, read up to the end of the request headers, answered and closed. A client that
 * rejects the handshake only ends its own connection. Dispose stops the listener, which ends the
 * accept loop.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

namespace ProviderTests
{
    /// <summary>
    /// A loopback TLS listener with the self-signed certificate in selfsigned.pfx (for 127.0.0.1)
    /// that answers every request with 200 and the given body, closing each connection.
    /// </summary>
    internal sealed class TlsListener : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system pick a free port, which Port reads back after Start.
        /// </summary>
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);

        internal TlsListener(string body)
        {
            var certificate = new X509Certificate2(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "selfsigned.pfx"), "test");
            // Content-Length is the character count of body, which matches the byte count only for
            // ASCII bodies such as "7".
            byte[] reply = Encoding.ASCII.GetBytes(string.Format("HTTP/1.1 200 OK\r\nContent-Length: {0}\r\nConnection: close\r\n\r\n{1}", body.Length, body));
            _listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client;
                    // A SocketException from accept ends the loop and with it the thread.
                    try { client = _listener.AcceptTcpClient(); }
                    catch (SocketException) { return; }
                    using (client)
                    using (var tls = new SslStream(client.GetStream()))
                    {
                        try
                        {
                            // A client that refuses the self-signed certificate makes this throw,
                            // and the catch below drops that connection.
                            tls.AuthenticateAsServer(certificate);
                            var request = new StringBuilder();
                            var buffer = new byte[4096];
                            // The loop reads until the blank line that ends the headers; any
                            // request body is ignored.
                            while (!request.ToString().Contains("\r\n\r\n"))
                                request.Append(Encoding.ASCII.GetString(buffer, 0, tls.Read(buffer, 0, buffer.Length)));
                            // The reply says Connection: close and the client is disposed right
                            // after, so every request needs a new connection and handshake.
                            tls.Write(reply);
                        }
                        catch (Exception)
                        {
                            // the client refused the certificate
                        }
                    }
                }
            }) { IsBackground = true }.Start();
        }

        internal int Port { get { return ((IPEndPoint)_listener.LocalEndpoint).Port; } }

        public void Dispose()
        {
            // Stopping the listener interrupts the blocked accept on the background thread.
            _listener.Stop();
        }
    }
}
