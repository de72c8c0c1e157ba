/*
 * Wraps an encrypted socket connection to an ApC server, sending command messages and turning
 * incoming text into MessageOutput objects and Notification events. Incoming strings reach
 * gotData, which joins ETB-split segments, buffers data records, and then either queues a
 * notification handler or, for a response, queues any matching response handlers and wakes a
 * waiting SendMessage. Queued handlers run one at a time on a dedicated worker thread, which
 * passes Notification objects to the caller's callback. SendMessage allows one outstanding command
 * at a time and waits for a response whose keyword matches the one it sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ApcAgentApi.Enums;
using ApcAgentApi.Messages;

namespace ApcAgentApi
{
    public class ApcApi : IDisposable
    {
        const int queueSize = 20;

        /// <summary>
        /// Control character that ends every segment except the last of a split message; gotData
        /// uses it to decide whether to keep buffering.
        /// </summary>
        const char ETB = (char)0x17;

        ApcSslSocket apcSslSocket;

        //Singals to worker thread that data arrived
        ManualResetEvent gotMessageEvent;

        // Information received from ApC server should be processed on seperated thread.
        MessageOutput receivedMessage;
        /// <summary>
        /// Set by invokeCallback after each enqueue and reset by the worker thread before it drains
        /// the queue.
        /// </summary>
        ManualResetEvent receivedCallbackEvent;
        /// <summary>
        /// Pending handler invocations in arrival order, written by gotData and read by the worker
        /// thread; every access locks on the queue itself.
        /// </summary>
        Queue<NotificationInformation> receivedInformationQueue;

        /// <summary>
        /// Notification handlers keyed by header keyword; only the first entry whose name matches a
        /// notification is invoked, and duplicate names are rejected when added.
        /// </summary>
        List<CallbackInfo<MessageOutput>> notificationHandlers;
        /// <summary>
        /// Handlers run for Response messages with a matching keyword, in addition to the reply
        /// that SendMessage returns.
        /// </summary>
        List<CallbackInfo<MessageOutput>> messageResponseHandlers;
        /// <summary>
        /// Caller's sink for Notification objects; it is always invoked from the worker thread,
        /// never from the socket's receive path.
        /// </summary>
        Action<Notification> notificationCallback;
        /// <summary>
        /// Static, so one debug sink is shared by every ApcApi instance in the process.
        /// </summary>
        static Action<string> debugInfo;

        /// <summary>
        /// Drains receivedInformationQueue so handler work never runs inside gotData's lock.
        /// </summary>
        Thread notificationCallbackThread;

        //class disposal status
        bool disposing;

        
        /// <summary>
        /// Lock objects: gotDataInProgress makes message parsing and the event resets in
        /// SendMessage mutually exclusive, and sendMessageInProgress lets only one SendMessage wait
        /// for a reply at a time.
        /// </summary>
        object gotDataInProgress;
        object sendMessageInProgress;

        /// <summary>
        /// Write-only; assigning null turns debug output off, because Print checks for null.
        /// </summary>
        public static Action<string> DebugInfo
        {
            set
            {
                debugInfo = value;
            }
        }

        public ApcApi(ApcVersion apcVersion, string server, int port, Action<Notification> notificationCallback)
        {
            // The socket reports each received string through gotData.
            apcSslSocket = new ApcSslSocket(server, port, gotData);
            gotDataInProgress = new object();
            sendMessageInProgress = new object();

            gotMessageEvent = new ManualResetEvent(false);
            receivedMessage = null;

            receivedCallbackEvent = new ManualResetEvent(false);
            receivedInformationQueue = new Queue<NotificationInformation> ();

            notificationHandlers = new List<CallbackInfo<MessageOutput>>();
            messageResponseHandlers = new List<CallbackInfo<MessageOutput>>();

            // Registering a keyword that is already in a list throws ArgumentException, so a
            // caller cannot add another handler for any keyword registered here.
            AddNotificationHandler("AGTSTART", onNotificationAgtStart);
            AddNotificationHandler("AGTCallNotify", onNotificationAGTCallNotify);
            AddNotificationHandler("AGTJobEnd", onNotificationAGTJobEnd);
            AddNotificationHandler("AGTJobTransLink", onNotificationAGTJobTransLink);
            AddNotificationHandler("AGTJobTransRequest", onNotificationAGTJobTransRequest);
            AddNotificationHandler("AGTHeadsetConnBroken", onNotificationAGTHeadsetConnBroken);
            AddNotificationHandler("AGTAutoReleaseLine", onNotificationAGTAutoReleaseLine);
            AddNotificationHandler("AGTPreviewRecord", onNotificationAGTPreviewRecord);
            AddNotificationHandler("AGTUnitEnd", onNotificationAGTUnitEnd);
            AddNotificationHandler("AGTReceiveMessage", onNotificationAGTReceiveMessage);
            AddNotificationHandler("AGTSystemError", onNotificationAGTSystemError);
            AddNotificationHandler("AGTXferCustHangup", onNotificationAGTXferCustHangup);
            AddNotificationHandler("AGTXferTrunkHangup", onNotificationAGTXferTrunkHangup);
            AddNotificationHandler("AGTAORNotify", onNotificationAGTAORNotify);
            AddNotificationHandler("AGTIicbOffline", onNotificationAGTIicbOffline);
            AddNotificationHandler("AGTIicbFeNotif", onNotificationAGTIicbFeNotif);
            AddNotificationHandler("AGTIicbAbort", onNotificationAGTIicbAbort);

            
            // These two keywords arrive as responses, not notifications, so they go in the
            // response list; their handlers still produce Notification objects.
            AddMessageResponseHandler("AGTIicbOnline", onNotificationAGTIicbOnline);
            AddMessageResponseHandler("AGTNoFurtherWork", onAGTNoFurtherWork);

            this.notificationCallback = notificationCallback;

            notificationCallbackThread = new Thread(notificationCallbackThreadMethod);
            // Copies the creator's culture and UI culture so culture-dependent formatting in
            // callbacks matches the calling thread.
            notificationCallbackThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            notificationCallbackThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            // Highest priority keeps callback delivery from lagging behind incoming traffic on a
            // busy machine.
            notificationCallbackThread.Priority = ThreadPriority.Highest;
            // The callback field was set just above, so the worker thread never starts without it.
            notificationCallbackThread.Start();
        }

        /// <summary>
        /// Loops until Dispose sets disposing, running every queued handler in FIFO order on this
        /// one thread.
        /// </summary>
        void notificationCallbackThreadMethod()
        {
            NotificationInformation data;

            while (!disposing)
            {
                // The one-second timeout lets the loop re-check disposing even when no data
                // arrives, so the thread ends within about a second of Dispose, after any running
                // callback returns.
                if (receivedCallbackEvent.WaitOne(1000))
                {
                    // Resetting before draining means any item enqueued after this point is either
                    // drained in this pass or sets the event again for the next wait, so no item
                    // is left waiting without a signal.
                    receivedCallbackEvent.Reset();
                    Print("receivedCallbackEvent after reset.");
                    while (true)
                    {
                        lock (receivedInformationQueue)
                        {
                            Print("Invoking callback, No of callbacks to process:" + receivedInformationQueue.Count.ToString());
                            if (receivedInformationQueue.Count == 0)
                            {
                                 break;
                            }
                            data = receivedInformationQueue.Dequeue();
                        }
                        Print("Invoke callback begin:" + data.MessageOutput.MessageReturnCode.ErrorDescription + "(" + data.MessageOutput.MessageReturnCode.ErrorCode + ")");
                        // The callback runs outside the queue lock, so gotData can keep enqueueing
                        // during a slow callback; later items still wait because callbacks run one
                        // after another.
                        data.Callback(data.MessageOutput);
                        Print("Invoke callback end:"+ data.MessageOutput.MessageReturnCode.ErrorDescription + "(" + data.MessageOutput.MessageReturnCode.ErrorCode + ")");
                    }
                }
            }
        }
        internal static void Print(string msg)
        {
            if (debugInfo != null)
            {
                debugInfo(msg);
            }
        }
        /// <summary>
        /// Names are compared case-sensitively with the header keyword in gotData.
        /// </summary>
        public void AddNotificationHandler(string msgType, Action<MessageOutput> handler)
        {
            CallbackInfo<MessageOutput> existingHandler = notificationHandlers.FirstOrDefault(mh => mh.Name == msgType);
            if (existingHandler != null)
                throw new ArgumentException("Message handler for " + msgType + " already exists");
            notificationHandlers.Add(new CallbackInfo<MessageOutput>(msgType, handler));
        }

        public void AddMessageResponseHandler(string msgType, Action<MessageOutput> handler)
        {
            CallbackInfo<MessageOutput> existingHandler = messageResponseHandlers.FirstOrDefault(mh => mh.Name == msgType);
            if (existingHandler != null)
                throw new ArgumentException("Message handler for " + msgType + " already exists");
            messageResponseHandlers.Add(new CallbackInfo<MessageOutput>(msgType, handler));
        }

        /// <summary>
        /// Builds a MessageOutput from a complete message: segment 0 gives the command status and
        /// segment 1 the return code. If segment 1 contains a comma, the text before it is the code
        /// and the rest splits into ErrorInformation, and buffered records are ignored; for example
        /// "X,a,b" yields code "X" and ErrorInformation {"a","b"}. Without a comma, buffered
        /// records become CommandOutput, and CommandOutput is not assigned when there are none.
        /// </summary>
        private MessageOutput parseCommandResponse(GenericMessage inMsg, List<string> commandOutput)
        {
            MessageOutput messageOutput = new MessageOutput();

            messageOutput.CommandStatus = inMsg.Segments[0].GetCommandStatusType();
            messageOutput.MessageHeader = inMsg.Header;
            
            string msgRetCode = inMsg.Segments[1];
            int indexComma = msgRetCode.IndexOf(',');
            if (indexComma != -1)
            {
                messageOutput.MessageReturnCode = MessageReturnCode.GetMessageReturnCode(msgRetCode.Substring(0, indexComma));
                messageOutput.ErrorInformation = msgRetCode.Substring(indexComma + 1).Split(new char[] { ',' });
                messageOutput.CommandOutput = null;
            }
            else
            {
                messageOutput.MessageReturnCode = MessageReturnCode.GetMessageReturnCode(msgRetCode);
                messageOutput.ErrorInformation = null;
                if (commandOutput != null)
                {
                    messageOutput.CommandOutput = commandOutput.ToArray();
                }
            }
            return messageOutput;
        }

        /// <summary>
        /// Enqueues and signals only; the handler runs later on the worker thread, so gotData
        /// returns without waiting for handler code.
        /// </summary>
        void invokeCallback(Action<MessageOutput> callback, MessageOutput notification )
        {
            lock (receivedInformationQueue)
            {
                receivedInformationQueue.Enqueue(new NotificationInformation(notification, callback));
                Print("Storing notification:" + notification.MessageReturnCode.ErrorDescription);
                Print("No of callbacks to process:" + receivedInformationQueue.Count.ToString());
            }
                receivedCallbackEvent.Set();
        }

        // Incomplete notification and response messages
        List<string> incomingMessagSegments = null;
        /// <summary>
        /// Data-record segments collected across messages until a non-record message arrives and
        /// takes them.
        /// </summary>
        List<string> notificationOutput = null;

        /// <summary>
        /// Entry point for every string the socket receives, with the whole body under
        /// gotDataInProgress so partial-message state and receivedMessage change only under that
        /// lock.
        /// </summary>
        void gotData(string stringMessage)
        {
            lock (gotDataInProgress)
            {
                Print("gotData start");
                Print("->"+ stringMessage);
                // checking if it's only part of the message
                if (stringMessage.Length > 0 && stringMessage[stringMessage.Length - 1] == ETB)
                {
                    if (incomingMessagSegments == null)
                    {
                        incomingMessagSegments = new List<string>();
                    }
                    incomingMessagSegments.Add(stringMessage);
                    Print("gotData stop1");
                    return;
                }
                GenericMessage message;
                if (incomingMessagSegments == null)
                {
                    message = new GenericMessage(stringMessage);
                }
                else // we have received last segment
                {
                    incomingMessagSegments.Add(stringMessage);
                    // Only the final segment reaches this line, so the message is built from every
                    // stored piece in arrival order.
                    message = new GenericMessage(incomingMessagSegments); // we have complete messages
                    incomingMessagSegments = null; // preparing for next set of segments 
                }

                string commandStatusString = message.Segments[0];   
                CommandStatus commandStatus = commandStatusString.GetCommandStatusType();

                string responseString = message.Segments[1];
                string returnCodeString;

                // The return code is the part of segment 1 before the first comma, or all of it
                // when there is no comma.
                int indexComma = responseString.IndexOf(',');
                if (indexComma == -1)
                {
                    returnCodeString = message.Segments[1]; 
                }
                else
                {
                    returnCodeString = message.Segments[1].Substring(0, indexComma);
                }
                MessageReturnCode messageRetCode = MessageReturnCode.GetMessageReturnCode(returnCodeString);
                Print("gotData messsage returnCode ErrorCode:" + messageRetCode.ErrorCode);
                Print("gotData messsage returnCode ErrorDescription:" + messageRetCode.ErrorDescription);
                // A data-record message carries payload only; its segments from index 2 onward are
                // appended and no handler or waiter is signalled, so several records can
                // accumulate before the final reply.
                if (messageRetCode == MessageReturnCode.DataRecord)
                {
                    if (notificationOutput == null)
                    {
                        notificationOutput = new List<string>();
                    }
                    for (int i = 2; i < message.Segments.Length; ++i)
                    {
                        notificationOutput.Add(message.Segments[i]);
                    }
                    Print("gotData stop2");
                    return; // still expecting more messages
                }
                // ********Notifications are independent from ApC commands ***********
                if (message.Header.Type == MessageType.Notification)
                {
                    // Only the first handler with a matching keyword runs, and the buffered
                    // records go to it and are then cleared.
                    foreach (CallbackInfo<MessageOutput> messageInfo in notificationHandlers)
                    {
                        if (message.Header.Keyword == messageInfo.Name)
                        {
                            
                            invokeCallback(messageInfo.Callback, parseCommandResponse(message, notificationOutput));
                            notificationOutput = null;
                            Print("gotData stop3");
                            return;
                        }
                    }
                    // A notification with no registered handler is dropped, and so are any records
                    // buffered before it.
                    notificationOutput = null;
                    Print("gotData stop4");
                    return;
                }
                else if (message.Header.Type == MessageType.Response)
                {
                
                    // Every matching response handler gets the same buffered records, because the
                    // list is cleared only after the reply below has taken them too.
                    foreach (CallbackInfo<MessageOutput> messageInfo in messageResponseHandlers)
                    {
                        // Each matching handler gets its own parsed copy of the message.
                        if (message.Header.Type == MessageType.Response && message.Header.Keyword == messageInfo.Name)
                        {
                            invokeCallback(messageInfo.Callback, parseCommandResponse(message, notificationOutput));
                        }
                    }

                    // Stored for SendMessage, which reads it once gotMessageEvent is set; a later
                    // response overwrites it if the waiter has not taken it yet.
                    receivedMessage = parseCommandResponse(message, notificationOutput);
                    notificationOutput = null;
                    Print("gotMessageEvent before set");
                    gotMessageEvent.Set();
                    Print("gotMessageEvent after set");
                } 
                // Message types other than Response and Notification fall through here, so any
                // buffered data records stay for the next message.
                Print("gotData stop5");
            }
        }

        /// <summary>
        /// This and the following handlers wrap the MessageOutput in a Notification of a fixed
        /// type; the handlers for UnitEnd, AutoReleaseLine, HeadsetConnBroken, AgtStart and JobEnd
        /// pass no MessageOutput.
        /// </summary>
        private void onAGTNoFurtherWork(MessageOutput mo)
        {
            notificationMethod(new Notification(NotificationType.AGTNoFurtherWork, mo));
        }

        private void onNotificationAGTIicbOnline(MessageOutput mo)
        {
            notificationMethod(new Notification(NotificationType.AGTIicbOnline, mo));
        }

        private void onNotificationAGTIicbOffline(MessageOutput mo)
        {
            notificationMethod(new Notification(NotificationType.AGTIicbOffline, mo));
        }

        private void onNotificationAGTIicbFeNotif(MessageOutput mo)
        {
            notificationMethod(new Notification(NotificationType.AGTIicbFeNotif, mo));
        }

        private void onNotificationAGTIicbAbort(MessageOutput mo)
        {
            notificationMethod(new Notification(NotificationType.AGTIicbAbort, mo));
        }
        private void onNotificationAGTAORNotify(MessageOutput mo)
        {
            notificationMethod(new Notification(NotificationType.AGTAORNotify, mo));
        }
        
        private void onNotificationAGTXferTrunkHangup(MessageOutput mo)
        {
            notificationMethod(new Notification(NotificationType.AGTXferTrunkHangup, mo));
        }

        private void onNotificationAGTXferCustHangup(MessageOutput mo)
        {
            notificationMethod(new Notification(NotificationType.XferCustHangup, mo));
        }

        private void onNotificationAGTSystemError(MessageOutput mo)
        {
            notificationMethod(new Notification(NotificationType.SystemError, mo));
        }

        private void onNotificationAGTReceiveMessage(MessageOutput mo)
        {
            notificationMethod(new Notification(NotificationType.MessageReceived, mo));
        }

        private void onNotificationAGTUnitEnd(MessageOutput mo)
        {
            notificationMethod(new Notification(NotificationType.UnitEnd));
        }

        private void onNotificationAGTPreviewRecord(MessageOutput mo)
        {
            notificationMethod(new Notification(NotificationType.PreviewRecord, mo));
        }

        private void onNotificationAGTAutoReleaseLine(MessageOutput msg)
        {
            notificationMethod(new Notification(NotificationType.AutoReleaseLine));
        }

        private void onNotificationAGTHeadsetConnBroken(MessageOutput msg)
        {
            notificationMethod(new Notification(NotificationType.HeadsetConnBroken));
        }

        private void onNotificationAGTJobTransLink(MessageOutput mo)
        {
            notificationMethod(new Notification(NotificationType.JobTransLink, mo));
        }

        private void onNotificationAGTJobTransRequest(MessageOutput mo)
        {
            notificationMethod(new Notification(NotificationType.JobTransRequest, mo));
        }
        
        private void onNotificationAgtStart(MessageOutput msg)
        {
            notificationMethod(new Notification(NotificationType.ConnectionEstablished));
        }

        private void onNotificationAGTCallNotify(MessageOutput mo)
        {
            notificationMethod(new Notification(NotificationType.CallNotify, mo));
        }

        /// <summary>
        /// A null callback discards the notification.
        /// </summary>
        private void notificationMethod(Notification notification)
        {
            if (notificationCallback != null)
            {
                notificationCallback(notification);
            }
        }

        private void onNotificationAGTJobEnd(MessageOutput msg)
        {
            notificationMethod(new Notification(NotificationType.EndOfJobNotify));
        }

        

        public MessageOutput SendMessage(MessageBase msg)
        {
            // The default timeout is 5 seconds.
            return SendMessage(msg, 5);
        }
      
        /// <summary>
        /// timeout is in seconds; 0 sends the message and returns the no-response result at once,
        /// without waiting.
        /// </summary>
        public MessageOutput SendMessage(MessageBase msg, int timeout)
        {
            Print("SendMessage: enter, timeout:" + timeout.ToString());
            Print("SendMessage: <-" + msg.GetMessageString());
            Print("SendMessage: enter, timeout:" + timeout.ToString());
            Print("SendMessage: sendMessageInProgress before lock");

            lock (sendMessageInProgress)
            {
                Print("SendMessage: sendMessageInProgress locked");
                // The event is reset under the parsing lock, so a signal from a response that
                // arrived before this send is cleared and cannot be taken as this command's reply.
                lock (gotDataInProgress)
                {
                    Print("SendMessage: gotDataInProgress locked");
                    gotMessageEvent.Reset();
                    Print("SendMessage: gotMessageEvent reset");
                }
                Print("SendMessage: gotDataInProgress unlocked");
                // Sending happens after the reset, so a reply cannot set the event before the
                // reset clears it.
                apcSslSocket.Send(msg.GetMessageString());
                Print("SendMessage: ssl send");

                {
                    while (true)
                    {
                        // A timeout produces a Fail result with NoResponseFromApc instead of an
                        // exception.
                        if (timeout == 0 || !gotMessageEvent.WaitOne(timeout * 1000))
                        {
                            MessageOutput messageOutput = new MessageOutput();
                            messageOutput.CommandStatus = CommandStatus.Fail;
                            messageOutput.MessageReturnCode = MessageReturnCode.NoResponseFromApc;
                            Print("SendMessage: no response or received or requested");
                            return messageOutput;
                        }
                        else
                        {
                            // Responses are matched only by header keyword, so a reply to a
                            // different command is skipped and the wait starts again.
                            if (receivedMessage.MessageHeader.Keyword == msg.HeaderKeyword)
                            {
                                MessageOutput messageOutput = receivedMessage;
                                receivedMessage = null;
                                Print("RETCODE:" + messageOutput.MessageReturnCode.ToString());
                                return messageOutput;
                            }
                            else
                            {
                                Print("SendMessage: received response for other message, retrying");
                                Print("SendMessage: received keyword " + receivedMessage.MessageHeader.Keyword);
                                Print("SendMessage: expected keyword " + msg.HeaderKeyword);
                                // After a mismatch the full timeout starts again, so several
                                // unrelated responses can make the total wait longer than timeout
                                // seconds.
                                lock (gotDataInProgress)
                                {
                                    Print("SendMessage: gotDataInProgress locked");
                                    gotMessageEvent.Reset();
                                    Print("SendMessage: gotMessageEvent reset");
                                }
                            }
                        }
                    }
                }
            }
            // unreachable code
        }

        public void Dispose()
        {
            // Setting the flag lets the worker thread leave its loop at its next timed wait; the
            // null check lets Dispose be called more than once.
            disposing = true;
            if (apcSslSocket != null)
            {
                apcSslSocket.Dispose();
                apcSslSocket = null;
            }
        }
    }
}
