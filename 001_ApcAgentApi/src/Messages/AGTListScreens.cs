using System;
using ApcAgentApi.Enums;

namespace ApcAgentApi.Messages
{
    /// <summary>
    /// Message that is sent to Apc to get list of available screen cards.
    /// </summary>
    public class AGTListScreens : MessageBase
    {
        private GenericMessage genericMesage;

        /// <summary>
        /// Creates the new message
        /// </summary>
        public AGTListScreens()
        {
            // The request always carries the literal argument "O".
            this.genericMesage = new GenericMessage(this.HeaderKeyword, new string[] { "O" });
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
