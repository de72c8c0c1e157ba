// Example program: does the callers' part of the three libraries, as the agent desktop would.
using System;
using System.IO;
using System.Xml.Serialization;
using ApcAgentApi;
using ApcAgentApi.Enums;
using ApcAgentApi.Messages;
using ApcAgentExternalControl;
using PlugInSharedTypes.Model;

namespace Example
{
    /// <summary>
    /// Writes each request that the external control server forwards to the desktop to the console.
    /// </summary>
    class Controller : IControllerInterface
    {
        public void SendMessageToAgent(string message)
        {
            Console.WriteLine("Controller: message to the agent: " + message);
        }

        public void ForceLogout()
        {
            Console.WriteLine("Controller: forced logout");
        }

        public void ExternalControllerLogAction(string logMessage)
        {
            Console.WriteLine("Controller log: " + logMessage);
        }
    }

    class Program
    {
        /// <summary>
        /// Static so that Send can reach it. It is assigned in the using statement and disposed
        /// there, so it is usable only inside that block.
        /// </summary>
        static ApcApi api;

        static void Main(string[] args)
        {
            // Arguments by index: 0 host, 1 port, 2 agent, 3 password, 4 extension, 5 job, 6
            // connection id.
            if (args.Length != 7)
            {
                Console.WriteLine("usage: Example.exe HOST PORT AGENT PASSWORD EXTENSION JOB CONNECTION_ID");
                return;
            }

            ApcAgentServer server = new ApcAgentServer(new Controller());
            Console.WriteLine("External control service at " + Config.FullAddress);

            // The callback prints each notification. Describe returns "" when the notification has
            // no MessageOutput, as with ConnectionEstablished.
            using (api = new ApcApi(ApcVersion.APC51, args[0], int.Parse(args[1]), notification =>
                Console.WriteLine("Notification: " + notification.NotificationType + Describe(notification.MessageOutput))))
            {
                // Each Send blocks until its reply or the timeout, so the commands go out one at a
                // time in this order.
                Send(new AGTLogon(args[2], args[3], ApcVersion.APC51));
                Send(new AGTReserveHeadset(args[4]));
                Send(new AGTConnHeadset());
                Send(new AGTListJobs());
                Send(new AGTAttachJob(args[5]));
                // Tells external controllers which job the agent is on, using the job name as the
                // event data.
                server.SendMessageToExternalController(EventType.AgentOnJob, new string[] { args[5] });
                Send(new AGTSetWorkClass(WorkClassType.Outbound));
                Send(new AGTAvailWork());
                server.SendMessageToExternalController(EventType.AgentIdle, new string[] { args[5] });
                Send(new AGTReadyNextItem());
                Send(new AGTNoFurtherWork());
                Send(new AGTDetachJob());
                server.SendMessageToExternalController(EventType.AgentOffJob, new string[] { args[5] });
                Send(new AGTLogoff());
            }

            DatabaseConnections connections;
            using (StreamReader reader = new StreamReader(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "connections.xml")))
            {
                connections = (DatabaseConnections)new XmlSerializer(typeof(DatabaseConnections)).Deserialize(reader);
            }
            // The indexer returns the first connection with exactly this id, or null when there is
            // none.
            DatabaseConnection connection = connections[args[6]];
            if (connection == null)
                Console.WriteLine("Database connection " + args[6] + ": none found");
            else
                Console.WriteLine("Database connection " + args[6] + ": " + connection.ConnectionString + ", table " + connection.Table);
        }

        static void Send(MessageBase message)
        {
            Console.WriteLine(message.HeaderKeyword + ":" + Describe(api.SendMessage(message)));
        }

        /// <summary>
        /// Prefers ErrorInformation over CommandOutput. For example, a failed logon whose reply
        /// segment is "E28926,a,b" produces " Fail E28926 &lt;description&gt; error information: a,
        /// b".
        /// </summary>
        static string Describe(MessageOutput output)
        {
            if (output == null)
                return "";
            string details = output.ErrorInformation != null ? " error information: " + string.Join(", ", output.ErrorInformation)
                : output.CommandOutput != null ? " output: " + string.Join(" | ", output.CommandOutput) : "";
            return " " + output.CommandStatus + " " + output.MessageReturnCode.ErrorCode + " " + output.MessageReturnCode.ErrorDescription + details;
        }
    }
}
