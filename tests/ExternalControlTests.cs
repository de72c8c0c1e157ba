/*
 * Tests ApcAgentServer without a service host. Session is a RealProxy that poses as both the
 * session channel and the subscriber callback, and it is placed in OperationContext.Current while
 * Subscribe runs. Controller records what the server forwards to the desktop. The tests cover the
 * subscription lifecycle, a broadcast that meets a failing subscriber and is changed partway
 * through, and the forwarding of requests.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.ServiceModel;
using System.Threading;
using ApcAgentExternalControl;
using Xunit;

namespace Tests
{
    public class ExternalControlTests
    {
        /// <summary>
        /// Collects the server's calls into the desktop so tests can assert on them afterwards.
        /// </summary>
        class Controller : IControllerInterface
        {
            public readonly ConcurrentQueue<string> Log = new ConcurrentQueue<string>();
            public readonly ConcurrentQueue<string> Messages = new ConcurrentQueue<string>();
            public int Logouts;

            public void SendMessageToAgent(string message) { Messages.Enqueue(message); }
            public void ForceLogout() { Logouts++; }
            public void ExternalControllerLogAction(string logMessage) { Log.Enqueue(logMessage); }
        }

        /// <summary>
        /// Stands for a subscriber's session: an IContextChannel that is also its IApcAgentCallback,
        /// as Mono's GetCallbackChannel hands the session's channel back (../shared/PLATFORM.md).
        /// </summary>
        class Session : RealProxy, IRemotingTypeInfo
        {
            public readonly string Id;
            public readonly bool Fails;
            /// <summary>
            /// Holds the arguments of each OnNewEvent call: session id, event type, then the data
            /// array.
            /// </summary>
            public readonly BlockingCollection<object[]> Events = new BlockingCollection<object[]>();
            /// <summary>Runs inside the session's OnNewEvent, before the event is recorded.</summary>
            public Action OnEvent;

            /// <summary>
            /// The proxy is declared as IContextChannel. Because CanCastTo always returns true, its
            /// transparent proxy can also be cast to the callback interface.
            /// </summary>
            public Session(string id, bool fails = false) : base(typeof(IContextChannel))
            {
                Id = id;
                Fails = fails;
            }

            public string TypeName { get; set; }

            public bool CanCastTo(Type fromType, object o) { return true; }

            /// <summary>
            /// Every call on the proxy arrives here. OnNewEvent runs OnEvent, records the
            /// arguments, and then, when Fails is set, hands back a faulted-channel exception for
            /// the caller to see thrown. get_SessionId returns Id, and every other call returns
            /// null.
            /// </summary>
            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                if (call.MethodName == "OnNewEvent")
                {
                    if (OnEvent != null)
                        OnEvent();
                    Events.Add(call.Args);
                    if (Fails)
                        return new ReturnMessage(new CommunicationObjectFaultedException("channel faulted"), call);
                }
                return new ReturnMessage(call.MethodName == "get_SessionId" ? Id : null, null, 0, call.LogicalCallContext, call);
            }

            public string SubscribeTo(ApcAgentServer server)
            {
                // Subscribe reads the session from OperationContext.Current. The finally block
                // clears it so a later Subscribe or test does not pick up this session.
                OperationContext.Current = new OperationContext((IContextChannel)GetTransparentProxy());
                try
                {
                    return server.Subscribe();
                }
                finally
                {
                    OperationContext.Current = null;
                }
            }
        }

        [Fact]
        public void SubscribeInASessionUsesItsIdUntilUnsubscribed()
        {
            ApcAgentServer server = new ApcAgentServer(new Controller());

            // Subscribe returns the session's id. Unsubscribe succeeds once and returns false for
            // an id that is already gone.
            Assert.Equal("session-1", new Session("session-1").SubscribeTo(server));
            Assert.True(server.IsAlive("session-1"));
            Assert.True(server.Unsubscribe("session-1"));
            Assert.False(server.IsAlive("session-1"));
            Assert.False(server.Unsubscribe("session-1"));
        }

        [Fact]
        public void SubscribeOutsideASessionFailsAndIsLogged()
        {
            Controller controller = new Controller();
            ApcAgentServer server = new ApcAgentServer(controller);

            // With no OperationContext, Subscribe returns an empty id and logs the failure through
            // the controller.
            Assert.Equal("", server.Subscribe());
            Assert.Contains("Subscribe Error:", controller.Log);
        }

        [Fact]
        public void BroadcastReachesEverySubscriberAndDropsOneThatThrows()
        {
            Controller controller = new Controller();
            ApcAgentServer server = new ApcAgentServer(controller);
            Session good = new Session("good"), bad = new Session("bad", fails: true);
            good.SubscribeTo(server);
            bad.SubscribeTo(server);

            // The failing subscriber still receives the event before its call throws. The server
            // then logs it and drops it, and the waits use timeouts so delivery on another thread
            // is still caught.
            server.SendMessageToExternalController(EventType.AgentOnJob, new[] { "job1" });
            object[] received;
            Assert.True(good.Events.TryTake(out received, 5000));
            Assert.Equal(new object[] { "good", EventType.AgentOnJob, new[] { "job1" } }, received);
            Assert.True(bad.Events.TryTake(out received, 5000));
            Assert.Equal("bad", received[0]);
            Assert.True(SpinWait.SpinUntil(() => controller.Log.Contains("Could not send message to subscriber id bad"), 5000));

            // Null data is accepted, and the dropped subscriber gets nothing more while the good
            // one stays alive.
            server.SendMessageToExternalController(EventType.AgentIdle, null);
            Assert.True(good.Events.TryTake(out received, 5000));
            Assert.Equal(EventType.AgentIdle, received[1]);
            Assert.False(server.IsAlive("bad"));
            Assert.True(server.IsAlive("good"));
            Assert.False(bad.Events.TryTake(out received, 500));

            // The good subscriber's handler unsubscribes "late" in the middle of a broadcast.
            // "after" must still receive the event, while "late" must receive none.
            Session late = new Session("late"), after = new Session("after");
            late.SubscribeTo(server);
            after.SubscribeTo(server);
            good.OnEvent = () => server.Unsubscribe("late");
            server.SendMessageToExternalController(EventType.AgentOffJob, null);
            Assert.True(after.Events.TryTake(out received, 5000));
            Assert.Empty(late.Events);
        }

        [Fact]
        public void RequestsReachTheDesktop()
        {
            Controller controller = new Controller();
            ApcAgentServer server = new ApcAgentServer(controller);

            // Both requests reach the controller before the calls return, since they are checked
            // immediately afterwards.
            server.SendMessageToAgent("Call the supervisor");
            server.ForceLogout();

            Assert.Equal(new[] { "Call the supervisor" }, controller.Messages);
            Assert.Equal(1, controller.Logouts);
        }
    }
}
