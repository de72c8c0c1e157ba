/*
 * Hosts a WCF named-pipe service that keeps a table of duplex callback channels keyed by session
 * id and pushes agent events to every one of them. The constructor opens the host on this object
 * as the single instance, so all clients share one dictionary and one lock. Subscribe and
 * Unsubscribe edit the table. SendMessageToExternalController first purges ids whose callback
 * threw during an earlier broadcast, then starts a new thread that delivers the event, so a failed
 * subscriber stays listed until the next broadcast begins. SendMessageToAgent and ForceLogout pass
 * straight through to the controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;

namespace ApcAgentExternalControl
{
    [ServiceBehavior(Name = "ApcAgentServer", InstanceContextMode = InstanceContextMode.Single)]
    public class ApcAgentServer : IApcAgentService
    {
        /// <summary>
        /// Maps session id to callback channel; every change to it happens under a lock on this
        /// dictionary, which also guards subscribersToRemove.
        /// </summary>
        Dictionary<string, IApcAgentCallback> subscribers;
        IControllerInterface controller;
        /// <summary>
        /// Ids whose callback threw during a broadcast; they are drained at the start of the next
        /// SendMessageToExternalController call.
        /// </summary>
        List<string> subscribersToRemove;

        public ApcAgentServer(IControllerInterface controller)
        {
            this.controller = controller;

            subscribers = new Dictionary<string, IApcAgentCallback>();
            subscribersToRemove = new List<string>();

            Uri baseAddress = new Uri(Config.BaseAddress);
            // Handing the host an existing object requires InstanceContextMode.Single, which the
            // class attribute sets; once Open returns, calls can arrive before the constructor
            // finishes.
            ServiceHost selfHost = new ServiceHost(this, baseAddress);
            // The endpoint address is the base address plus Path, the same value
            // Config.FullAddress builds.
            selfHost.AddServiceEndpoint(typeof(IApcAgentService), new NetNamedPipeBinding(), Config.Path);
            selfHost.Open();
        }

        /// <summary>
        /// Runs on its own thread without holding the subscribers lock while it calls back, so it
        /// iterates over a key snapshot taken under the lock.
        /// </summary>
        private void sendMessageToExternalControllerThread(EventType eventType, string[] parameters)
        {
            IApcAgentCallback callback = null;
            String[] keys;

            lock (subscribers) { keys = subscribers.Keys.ToArray(); }
            foreach (String key in keys)
            {
                // A key removed by Unsubscribe after the snapshot is not found, which leaves
                // callback null, so that subscriber is skipped.
                lock (subscribers) { subscribers.TryGetValue(key, out callback); }

                if (callback != null)
                {
                    try
                    {
                        // OnNewEvent is one-way, so this does not wait for the client to handle
                        // the event; a broken channel still throws and lands in the catch.
                        callback.OnNewEvent(key, eventType, parameters);
                    }
                    catch (Exception e)
                    {
                        controller.ExternalControllerLogAction(String.Format("Could not send message to subscriber id {0}", key));
                        controller.ExternalControllerLogAction(e.ToString());

                        // The id is only queued here; it leaves subscribers when the next
                        // SendMessageToExternalController call starts.
                        if (callback != null)
                            lock (subscribers) { subscribersToRemove.Add(key); }
                    }
                }
            }
        }

        public void SendMessageToExternalController(EventType eventType, String[] parameters)
        {
            lock (subscribers)
            {
                if (subscribersToRemove.Count > 0)
                {
                    controller.ExternalControllerLogAction(String.Format("Removing inactive subscribers begin:"));
                    controller.ExternalControllerLogAction(String.Format("subscribers count {0}", subscribers.Count));
                }

                // ContainsKey skips ids already gone, for example ones unsubscribed after they
                // failed.
                foreach (string subscrId in subscribersToRemove.ToArray())
                {
                    if (subscribers.ContainsKey(subscrId))
                        subscribers.Remove(subscrId);
                }

                if (subscribersToRemove.Count > 0)
                {
                    controller.ExternalControllerLogAction(String.Format("Removing inactive subscribers end:"));
                    controller.ExternalControllerLogAction(String.Format("subscribers count {0}", subscribers.Count));
                }

                subscribersToRemove.Clear();
            }

            // Each call gets its own thread, so the caller returns before any callback runs, and
            // two quick broadcasts may reach a client in either order.
            Thread thread = new Thread(() =>
            {
                sendMessageToExternalControllerThread(eventType, parameters);
            });
            thread.Start();
        }

        public bool IsAlive(String subscribeId)
        {
            // An id queued for removal still reports true until the next broadcast purges it.
            if (subscribers.ContainsKey(subscribeId))
                return true;
            else
                return false;
        }

        public String Subscribe()
        {
            String newSubscribeId = "";

            try
            {
                OperationContext ctx = OperationContext.Current;
                IApcAgentCallback callback = ctx.GetCallbackChannel<IApcAgentCallback>();
                // The WCF session id becomes the subscriber id, so one client session holds at
                // most one entry.
                newSubscribeId = ctx.SessionId;

                lock (subscribers)
                {
                    // A repeat Subscribe from the same session replaces the old callback instead
                    // of throwing on a duplicate key.
                    if (subscribers.ContainsKey(newSubscribeId))
                        subscribers.Remove(newSubscribeId);

                    subscribers.Add(newSubscribeId, callback);
                }
            }
            catch (Exception e)
            {
                controller.ExternalControllerLogAction("Subscribe Error:");
                controller.ExternalControllerLogAction(e.ToString());
                // An empty id tells the caller that subscribing failed.
                newSubscribeId = "";
            }

            controller.ExternalControllerLogAction("Subscribe: subscribers count:" + subscribers.Count);

            return newSubscribeId;
        }

        public bool Unsubscribe(String subscribeId)
        {
            bool result = true;
            try
            {
                lock (subscribers)
                {
                    if (!subscribers.ContainsKey(subscribeId))
                    {
                        // An unknown id, including one already purged after a failed callback,
                        // returns false.
                        result = false;
                    }
                    else
                    {
                        subscribers.Remove(subscribeId);
                    }
                }
            }
            catch (Exception e)
            {
                controller.ExternalControllerLogAction("Unsubscribe Error:");
                controller.ExternalControllerLogAction(e.ToString());
                result = false;
            }

            controller.ExternalControllerLogAction("Unsubscribe: subscribers count:" + subscribers.Count);

            return result;
        }

        public void SendMessageToAgent(string message)
        {
            controller.SendMessageToAgent(message);
        }

        public void ForceLogout()
        {
            controller.ForceLogout();
        }
    }
}
