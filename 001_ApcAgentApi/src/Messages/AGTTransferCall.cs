using System;
using ApcAgentApi.Enums;

namespace ApcAgentApi.Messages
{
    /// <summary>
    /// Message that is sent to Apc to transfer current item to other person.
    /// </summary>
    public class AGTTransferCall : MessageBase
    {
        private GenericMessage genericMesage;

        /// <summary>
        /// Creates the new message from phone number.
        /// </summary>
        /// <param name="phoneNo">phone number to transfer to</param>
        public AGTTransferCall(string phoneNo)
        {
            // The phone number is passed as the single argument after the header keyword, and it
            // is passed as given.
            this.genericMesage = new GenericMessage(this.HeaderKeyword, new string[] { phoneNo });
        }

        /// <summary>
        /// Used to get the string of the message
        /// </summary>
        /// <returns>String of the message</returns>
        public override string GetMessageString()
        {
            // The whole wire text comes from the wrapped generic message, so this class adds
            // nothing to the format itself.
            return genericMesage.GetMessageString();
        }
    }
}
