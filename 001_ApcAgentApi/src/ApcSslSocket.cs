using System;
using System.Text;
using System.Net.Sockets;
using System.Net.Security;

namespace ApcAgentApi
{
    /// <summary>
    /// Class that is used to create the SSL connection to Avaya Enterprise Dialer API.
    /// </summary>
    class ApcSslSocket : IDisposable
    {
        /// <summary>
        /// Each read receives at most 131072 bytes, so one reply can reach the callback split
        /// across several reads.
        /// </summary>
        const int readBufferSize = 131072;

        #region Private fields
        SslStream sslStream;
        byte[] readBuffer;
        Action<String> gotData;
        TcpClient tcpClient;
        bool disposing;
        object lockObject;
        #endregion
       
        /// <summary>
        /// Creates new socket with specific server parameters
        /// </summary>
        /// <param name="server">IP of the server that to connect with</param>
        /// <param name="port">Port of the server to connect with</param>
        /// <param name="gotData">Function that is called when server gets data from the Avaya Enterprise API</param>
        public ApcSslSocket(string server, int port, Action<String> gotData)
        {
            // The connection and the TLS handshake both run synchronously in the constructor, so
            // any failure throws before the object exists.
            tcpClient = new TcpClient();
            tcpClient.Connect(server, port);
            sslStream = new SslStream(tcpClient.GetStream(), false);
            // The server argument is also the host name used to check the certificate, so an IP
            // address passes only if the certificate names it.
            sslStream.AuthenticateAsClient(server); 
            readBuffer = new byte[readBufferSize];
            this.gotData = gotData;
            disposing = false;
            // The lock object must exist before the first read starts, because the read callback
            // locks on it.
            lockObject = new object();
            // Only one read is pending at a time, and each callback starts the next one, so the
            // single shared buffer is never written by two reads at once.
            sslStream.BeginRead(readBuffer, 0, readBufferSize, new AsyncCallback(readCallback), null);
        }

        #region Private methods
        private void readCallback(IAsyncResult ar) 
        {
            int read;
            string str;
            // Dispose takes the same lock, so the stream cannot be closed and set to null while a
            // read is being completed.
            lock (lockObject)
            {
                if (!disposing)
                {
                    // A zero-byte read means the remote side has closed the connection; a failed
                    // read (a reset or broken connection) counts as one. Then no data is passed on
                    // and no new read is started.
                    try
                    {
                        read = sslStream.EndRead(ar);
                    }
                    catch (Exception)
                    {
                        read = 0;
                    }
                    if (read > 0)
                    {
                        // Decoding uses the system's default code page, so a multi-byte character
                        // split across two reads can decode wrongly.
                        str = Encoding.Default.GetString(readBuffer, 0, read);
                        // gotData runs while the lock is held, so a handler that calls Dispose
                        // from another thread will block until it returns.
                        gotData(str);
                        try
                        {
                            // An exception when starting the next read is swallowed, so reading simply
                            // stops with no notice.
                            sslStream.BeginRead(readBuffer, 0, readBufferSize, new AsyncCallback(readCallback), null);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
    }
        }
        #endregion

        /// <summary>
        /// Sends the string to Avay Enterprise Dialer API.
        /// </summary>
        /// <param name="str">String to send</param>
        public void Send(string str)
        {
            byte[] toSend;

            toSend = Encoding.Default.GetBytes(str);
            // Send takes no lock and can run at the same time as the read callback or Dispose.
            sslStream.Write(toSend);
        }

        /// <summary>
        /// Function that closes the resources of the socket.
        /// </summary>
        public void Dispose()
        {
            lock (lockObject)
            {

                // The flag is set first, so a callback that runs after this returns without
                // touching the closed stream.
                disposing = true;
                if (sslStream != null)
                {
                    sslStream.Close();
                    sslStream.Dispose();
                    sslStream = null;
                }
                if (tcpClient != null)
                {
                    tcpClient.Close();
                    tcpClient = null;
                }

            }
        }
    }
}
