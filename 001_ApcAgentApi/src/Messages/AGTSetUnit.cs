using System;
using ApcAgentApi.Enums;

namespace ApcAgentApi.Messages
{
    /// <summary>
    /// Message that is sent to Apc to set unit's value.
    /// </summary>
    public class AGTSetUnit : MessageBase
    {
        private GenericMessage genericMesage;

        /// <summary>
        /// Creates the new message from unit value.
        /// </summary>
        /// <param name="unitValue">value of the unit</param>
        public AGTSetUnit(string unitValue)
        {
            // The unit value is sent as the only argument, in the form given; this class does not
            // check or trim it.
            this.genericMesage = new GenericMessage(this.HeaderKeyword, new string[] { unitValue });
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
