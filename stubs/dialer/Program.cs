// Stand-in for the dialer's agent API server, so that ApcAgentApi's own code runs end to end here.
// It is not the dialer: it greets each client with AGTSTART and answers every command with a
// success response (status 0, return code M00000) of the same keyword. Nothing else.
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

namespace Dialer
{
    public static class Program
    {
        const char RS = '\u001E';
        const char ETX = '\u0003';

        static X509Certificate2 certificate;

        public static void Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.WriteLine("usage: Dialer.exe PORT");
                return;
            }
            certificate = new X509Certificate2(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "localhost.pfx"), "");
            TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("Dialer stand-in listening on " + listener.LocalEndpoint);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)).Start();
            }
        }

        /// <summary>
        /// One message on the wire: the 55-character header (keyword 20, type 1, client 20,
        /// process id 6, invoke id 4, segment count 4), RS before each segment, then ETX.
        /// </summary>
        public static string Message(string keyword, char type, params string[] segments)
        {
            StringBuilder text = new StringBuilder();
            text.Append(keyword.PadRight(20)).Append(type).Append("Dialer".PadRight(20)).Append("0".PadRight(6))
                .Append("1".PadRight(4)).Append(segments.Length.ToString().PadRight(4));
            foreach (string segment in segments)
            {
                text.Append(RS).Append(segment);
            }
            return text.Append(ETX).ToString();
        }

        static void Serve(TcpClient client)
        {
            Console.WriteLine("Client connected from " + client.Client.RemoteEndPoint);
            try
            {
                using (SslStream stream = new SslStream(client.GetStream(), false))
                {
                    stream.AuthenticateAsServer(certificate);
                    Write(stream, Message("AGTSTART", 'N', "0", "AGENT_STARTUP"));

                    byte[] buffer = new byte[65536];
                    string pending = "";
                    int read;
                    while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        pending += Encoding.Default.GetString(buffer, 0, read);
                        int end;
                        while ((end = pending.IndexOf(ETX)) >= 0)
                        {
                            string command = pending.Substring(0, end);
                            pending = pending.Substring(end + 1);
                            Console.WriteLine("Command: " + command.Replace(RS, '|'));
                            Write(stream, Message(command.Substring(0, Math.Min(20, command.Length)).Trim(), 'R', "0", "M00000"));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Client error: " + e.Message);
            }
            Console.WriteLine("Client disconnected");
            client.Close();
        }

        static void Write(SslStream stream, string message)
        {
            stream.Write(Encoding.Default.GetBytes(message));
        }
    }
}
