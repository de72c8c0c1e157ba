using System;
using ApcAgentApi.Enums;

namespace ApcAgentApi.Messages
{
    /// <summary>
    /// Message that is sent to Apc to get list of callback formats.
    /// </summary>
    public class AGTListCallbackFmt : MessageBase
    {
        private GenericMessage genericMesage;

        /// <summary>
        /// Creates the new message
        /// </summary>
        public AGTListCallbackFmt()
        {
            // This message takes no arguments and is only the header keyword.
            this.genericMesage = new GenericMessage(this.HeaderKeyword, null);
        }

        /// <summary>
        /// Used to get the string of the message
        /// </summary>
        /// <returns>String of the message</returns>
        public override string GetMessageString()
        {
            return genericMesage.GetMessageString();
        }
    }
}
