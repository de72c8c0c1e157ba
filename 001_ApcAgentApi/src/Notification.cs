using ApcAgentApi.Enums;

namespace ApcAgentApi
{
    /// <summary>
    /// Event passed to the client; it holds the server output for key and non-key commands.
    /// </summary>
    public class Notification
    {
        private NotificationType type;
        private MessageOutput messageOutput;  //notification can contain messages from APC-server regarding key and non key commands (MessageOutput)

        public NotificationType NotificationType
        {
            get { return type; }
        }

        public MessageOutput MessageOutput
        {
            get { return messageOutput; }
        }

        internal Notification(NotificationType type, MessageOutput messageOutput)
        {
            this.type = type;
            this.messageOutput = messageOutput;
        }

        /// <summary>
        /// Used for notifications that carry no server output, so MessageOutput is null.
        /// </summary>
        internal Notification(NotificationType type)
            : this(type, null)  //exemplary notification wothout message form server attached
        {
        }
    }
}
