using System;
using System.Linq;

namespace ApcAgentApi
{
    /// <summary>
    /// Information about the notification sent from agent api
    /// </summary>
    class NotificationInformation
    {
        /// <summary>
        /// Holds a parsed output message together with the action that receives it. Neither value
        /// can be changed after construction.
        /// </summary>
        public NotificationInformation(MessageOutput messageOutput, Action<MessageOutput> callback)
        {
            MessageOutput = messageOutput;
            Callback = callback;
        }

        /// <summary>
        /// Result that accepts the notification message
        /// </summary>
        public MessageOutput MessageOutput { get; private set; }

        /// <summary>
        /// Function to call after the parsing of the output message
        /// </summary>
        public Action<MessageOutput> Callback { get; private set; }
    }
}
