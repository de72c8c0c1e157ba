using System;
using ApcAgentApi.Enums;

namespace ApcAgentApi.Messages
{
    /// <summary>
    /// Message that is sent to Apc to announce that Agent won't accept any new cals.
    /// </summary>
    public class AGTNoFurtherWork : MessageBase
    {
        private GenericMessage genericMesage;

        /// <summary>
        /// Creates the new message
        /// </summary>
        public AGTNoFurtherWork()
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
