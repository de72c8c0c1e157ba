using System;
using ApcAgentApi.Enums;

namespace ApcAgentApi.Messages
{
    /// <summary>
    /// Message that is sent to Apc for connect headset to the line.
    /// </summary>
    public class AGTConnHeadset : MessageBase
    {
        private GenericMessage genericMesage;

        /// <summary>
        /// Creates the new message
        /// </summary>
        public AGTConnHeadset()
        {
            // This message takes no arguments and is only the header keyword passed to the generic
            // message.
            this.genericMesage = new GenericMessage(this.HeaderKeyword, null);
        }

        /// <summary>
        /// Used to get the string of the message
        /// </summary>
        /// <returns>String of the message</returns>
        public override string GetMessageString()
        {
            // The message text comes entirely from the wrapped generic message.
            return genericMesage.GetMessageString();
        }
    }
}
