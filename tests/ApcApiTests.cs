/*
 * Exercises ApcApi over a real TLS socket against a loopback TlsServer that plays the dialer's
 * side. Each test connects, writes frames built with Dialer.Program.Message, and reads back the
 * commands the client sends. Replies to SendMessage and notifications to the callback are checked
 * separately: notifications land in server.Notifications through the callback that Connect passes
 * in. The class sits in its own collection with parallelization turned off, because one test
 * measures the CPU time of the whole process.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using ApcAgentApi;
using ApcAgentApi.Enums;
using ApcAgentApi.Messages;
using Xunit;
using static Dialer.Program;

namespace Tests
{
    /// <summary>Runs alone, after the other classes: one test measures the process's CPU time.</summary>
    [CollectionDefinition("ApcApi", DisableParallelization = true)]
    [Collection("ApcApi")]
    public class ApcApiTests
    {
        /// <summary>
        /// Ends a frame whose message continues in the next frame. A frame ending in ETB in place
        /// of ETX is joined with the following frame into one message.
        /// </summary>
        const char ETB = '\u0017';

        /// <summary>
        /// SendMessage blocks until its reply arrives, so it runs on a pool thread. The server
        /// reads the command up to its ETX first and only then writes the reply frames.
        /// reply.Result then waits for the blocked call to return.
        /// </summary>
        static MessageOutput Exchange(TlsServer server, ApcApi api, MessageBase command, params string[] frames)
        {
            Task<MessageOutput> reply = Task.Run(() => api.SendMessage(command));
            Assert.StartsWith(command.HeaderKeyword, server.ReadCommand());
            server.Send(frames);
            return reply.Result;
        }

        /// <summary>The thread that runs the callbacks: a handler added for it records it.</summary>
        static Thread CallbackThread(TlsServer server, ApcApi api)
        {
            // Registers a handler for a keyword that no other test uses and sends a notification
            // with it. The test then spins for up to 5 seconds until the handler has recorded the
            // thread it ran on.
            Thread callbackThread = null;
            api.AddNotificationHandler("AGTThread", mo => callbackThread = Thread.CurrentThread);
            server.Send(Message("AGTThread", 'N', "0", "M00000"));
            Assert.True(SpinWait.SpinUntil(() => callbackThread != null, 5000));
            return callbackThread;
        }

        [Fact]
        public void ConnectingDeliversConnectionEstablishedOnTheNotificationThread()
        {
            using (TlsServer server = new TlsServer())
            using (ApcApi api = server.Connect())
            {
                // The dialer's AGTSTART greeting becomes a ConnectionEstablished notification that
                // carries no MessageOutput.
                server.Send(Message("AGTSTART", 'N', "0", "AGENT_STARTUP"));

                Notification notification = server.NextNotification();
                Assert.Equal(NotificationType.ConnectionEstablished, notification.NotificationType);
                Assert.Null(notification.MessageOutput);
                Thread callbackThread = CallbackThread(server, api);
                // Callbacks run on a separate thread with priority Highest, not on the thread that
                // made the connection.
                Assert.Equal(ThreadPriority.Highest, callbackThread.Priority);
                Assert.NotEqual(Thread.CurrentThread, callbackThread);
            }
        }

        [Fact]
        public async Task SendMessageReturnsTheReplyForItsKeyword()
        {
            using (TlsServer server = new TlsServer())
            using (ApcApi api = server.Connect())
            {
                // A status segment of "0" and a code of M00000 give Success and the shared
                // Complete instance. That is why Assert.Same is used, and why ErrorInformation
                // stays null.
                MessageOutput ok = Exchange(server, api, new AGTAvailWork(), Message("AGTAvailWork", 'R', "0", "M00000"));
                Assert.Equal("AGTAvailWork", ok.MessageHeader.Keyword);
                Assert.Equal(CommandStatus.Success, ok.CommandStatus);
                Assert.Same(MessageReturnCode.Complete, ok.MessageReturnCode);
                Assert.Null(ok.ErrorInformation);

                // For a failed command, the third segment "E28926,a,b" is split at commas. The
                // first item selects the return code and the rest, "a" and "b", become
                // ErrorInformation, while CommandOutput stays null.
                MessageOutput failed = Exchange(server, api, new AGTLogon("agent", "pw", ApcVersion.APC51),
                    Message("AGTLogon", 'R', "1", "E28926,a,b"));
                Assert.Equal(CommandStatus.Fail, failed.CommandStatus);
                Assert.Same(MessageReturnCode.InvalidLogin, failed.MessageReturnCode);
                Assert.Equal(new[] { "a", "b" }, failed.ErrorInformation);
                Assert.Null(failed.CommandOutput);

                // A reply with a different keyword (AGTLogoff) must not complete the pending
                // AGTDetachJob. The 300 ms pause gives the client time to take it wrongly before
                // the matching reply arrives.
                Task<MessageOutput> reply = Task.Run(() => api.SendMessage(new AGTDetachJob()));
                server.ReadCommand();
                server.Send(Message("AGTLogoff", 'R', "0", "M00000"));
                Thread.Sleep(300);
                server.Send(Message("AGTDetachJob", 'R', "1", "E28913"));
                Assert.Same(MessageReturnCode.CannotDetachNoJobAttached, (await reply).MessageReturnCode);

                // Nothing is sent back, so after the timeout argument of 1 the call returns Fail
                // with NoResponseFromApc instead of throwing.
                MessageOutput none = api.SendMessage(new AGTHoldCall(), 1);
                Assert.Equal(CommandStatus.Fail, none.CommandStatus);
                Assert.Same(MessageReturnCode.NoResponseFromApc, none.MessageReturnCode);
            }
        }

        [Fact]
        public void DataRecordsBeforeAReplyAreItsCommandOutput()
        {
            using (TlsServer server = new TlsServer())
            using (ApcApi api = server.Connect())
            {
                // 'D' frames with M00001 add their third segment to CommandOutput in arrival order
                // until the 'R' frame ends the reply.
                MessageOutput jobs = Exchange(server, api, new AGTListJobs(),
                    Message("AGTListJobs", 'D', "0", "M00001", "O,job1,A"),
                    Message("AGTListJobs", 'D', "0", "M00001", "I,job2,A"),
                    Message("AGTListJobs", 'R', "0", "M00000"));
                Assert.Equal(new[] { "O,job1,A", "I,job2,A" }, jobs.CommandOutput);
            }
        }

        [Fact]
        public void NotificationsReachTheCallbackAsTheirHandlersSay()
        {
            using (TlsServer server = new TlsServer())
            using (ApcApi api = server.Connect())
            {
                // No notification arrives for the unknown keyword. The two AGTCallNotify frames
                // yield a single notification holding the data, and AGTUnitEnd yields one whose
                // MessageOutput is null.
                server.Send(Message("AGTUnknownEvent", 'N', "0", "M00000"),
                    Message("AGTCallNotify", 'N', "0", "M00001", "PHONE,600100200"),
                    Message("AGTCallNotify", 'N', "0", "M00000"),
                    Message("AGTUnitEnd", 'N', "0", "M00000"));
                Notification call = server.NextNotification();
                Assert.Equal(NotificationType.CallNotify, call.NotificationType);
                Assert.Equal(new[] { "PHONE,600100200" }, call.MessageOutput.CommandOutput);
                Notification unitEnd = server.NextNotification();
                Assert.Equal(NotificationType.UnitEnd, unitEnd.NotificationType);
                Assert.Null(unitEnd.MessageOutput);

                string piece = Message("AGTXferCustHangup", 'N', "0");
                server.Send(piece.Substring(0, piece.Length - 1) + ETB, Message("AGTXferCustHangup", 'N', "E28880"));
                Notification joined = server.NextNotification();
                Assert.Equal(NotificationType.XferCustHangup, joined.NotificationType);
                Assert.Same(MessageReturnCode.HeadsetConnectionBroken, joined.MessageOutput.MessageReturnCode);

                // A response to AGTNoFurtherWork is both returned to SendMessage and raised as a
                // notification. The final Assert.Empty shows that no other notification was
                // raised.
                MessageOutput reply = Exchange(server, api, new AGTNoFurtherWork(), Message("AGTNoFurtherWork", 'R', "0", "M00000"));
                Assert.Same(MessageReturnCode.Complete, reply.MessageReturnCode);
                Notification noFurtherWork = server.NextNotification();
                Assert.Equal(NotificationType.AGTNoFurtherWork, noFurtherWork.NotificationType);
                Assert.Same(MessageReturnCode.Complete, noFurtherWork.MessageOutput.MessageReturnCode);
                Assert.Empty(server.Notifications);
            }
        }

        [Fact]
        public void AddedHandlersRunAndASecondHandlerForAKeywordIsRefused()
        {
            using (TlsServer server = new TlsServer())
            using (ApcApi api = server.Connect())
            {
                // Keywords without a handler accept a new one. AGTSTART already has a notification
                // handler and AGTNoFurtherWork a response handler, so adding another for either
                // throws ArgumentException.
                BlockingCollection<MessageOutput> handled = new BlockingCollection<MessageOutput>();
                api.AddNotificationHandler("AGTCustomEvent", handled.Add);
                api.AddMessageResponseHandler("AGTListJobs", handled.Add);
                Assert.Throws<ArgumentException>(() => api.AddNotificationHandler("AGTSTART", handled.Add));
                Assert.Throws<ArgumentException>(() => api.AddMessageResponseHandler("AGTNoFurtherWork", handled.Add));

                server.Send(Message("AGTCustomEvent", 'N', "0", "M00000"));
                MessageOutput custom;
                Assert.True(handled.TryTake(out custom, 5000));
                Assert.Equal("AGTCustomEvent", custom.MessageHeader.Keyword);

                // The added response handler receives the collected data, and SendMessage still
                // returns the same output to its caller.
                MessageOutput reply = Exchange(server, api, new AGTListJobs(),
                    Message("AGTListJobs", 'D', "0", "M00001", "O,job1,A"), Message("AGTListJobs", 'R', "0", "M00000"));
                MessageOutput response;
                Assert.True(handled.TryTake(out response, 5000));
                Assert.Equal("AGTListJobs", response.MessageHeader.Keyword);
                Assert.Equal(new[] { "O,job1,A" }, response.CommandOutput);
                Assert.Same(MessageReturnCode.Complete, reply.MessageReturnCode);
                Assert.Equal(new[] { "O,job1,A" }, reply.CommandOutput);
            }
        }

        [Fact]
        public void ReadingEndsWhenTheDialerClosesTheConnection()
        {
            // The server is not in a using block because the test disposes it partway through.
            // After the close, the client's read loop must stop instead of spinning: less than 500
            // ms of CPU over a 1 s window, measured after a 500 ms settling pause.
            TlsServer server = new TlsServer();
            using (ApcApi api = server.Connect())
            {
                server.Dispose();
                Thread.Sleep(500);
                TimeSpan cpu = Process.GetCurrentProcess().TotalProcessorTime;
                Thread.Sleep(1000);
                Assert.True(Process.GetCurrentProcess().TotalProcessorTime - cpu < TimeSpan.FromMilliseconds(500));
            }
        }

        [Fact]
        public void DebugInfoTracesAndDisposeClosesTheConnection()
        {
            // DebugInfo is static, so the finally block clears it again; otherwise later tests
            // would keep writing into this queue.
            ConcurrentQueue<string> trace = new ConcurrentQueue<string>();
            ApcApi.DebugInfo = trace.Enqueue;
            try
            {
                using (TlsServer server = new TlsServer())
                {
                    ApcApi api = server.Connect();
                    Thread callbackThread = CallbackThread(server, api);

                    // After Dispose the server reads end of stream, so ReadCommand returns null,
                    // and the callback thread ends within 3 seconds.
                    api.Dispose();
                    Assert.Null(server.ReadCommand());
                    Assert.True(callbackThread.Join(3000));
                    Assert.Contains(trace, line => line.StartsWith("gotData"));
                }
            }
            finally
            {
                ApcApi.DebugInfo = null;
            }
        }
    }
}
