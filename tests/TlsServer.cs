using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using ApcAgentApi;
using ApcAgentApi.Enums;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Loopback TLS server with the certificate from stubs/dialer/cert.sh; each test chooses the
    /// frames it sends. Connect joins an ApcApi to it as a caller would.
    /// </summary>
    sealed class TlsServer : IDisposable
    {
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        readonly Task<SslStream> accepted;
        public readonly BlockingCollection<Notification> Notifications = new BlockingCollection<Notification>();

        public TlsServer()
        {
            listener.Start();
            accepted = Task.Run(() =>
            {
                SslStream stream = new SslStream(listener.AcceptTcpClient().GetStream(), false);
                stream.AuthenticateAsServer(new X509Certificate2(Path.Combine(Path.GetDirectoryName(typeof(TlsServer).Assembly.Location), "localhost.pfx"), ""));
                return stream;
            });
        }

        public ApcApi Connect()
        {
            ApcApi api = new ApcApi(ApcVersion.APC51, "localhost", ((IPEndPoint)listener.LocalEndpoint).Port, Notifications.Add);
            Assert.True(accepted.Wait(5000));
            return api;
        }

        /// <summary>Each frame with its own Write, so the client reads it as one chunk.</summary>
        public void Send(params string[] frames)
        {
            foreach (string frame in frames)
                accepted.Result.Write(Encoding.Default.GetBytes(frame));
        }

        /// <summary>Reads one command, up to its ETX; null when the client has closed the connection.</summary>
        public string ReadCommand()
        {
            StringBuilder command = new StringBuilder();
            int b;
            while ((b = accepted.Result.ReadByte()) != -1)
            {
                if (b == 3)
                    return command.ToString();
                command.Append((char)b);
            }
            return null;
        }

        public Notification NextNotification()
        {
            Notification notification;
            Assert.True(Notifications.TryTake(out notification, 5000), "no notification");
            return notification;
        }

        public void Dispose()
        {
            listener.Stop();
            if (accepted.Status == TaskStatus.RanToCompletion)
                accepted.Result.Dispose();
        }
    }
}
