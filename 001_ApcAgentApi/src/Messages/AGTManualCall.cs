using System;
using ApcAgentApi.Enums;

namespace ApcAgentApi.Messages
{
    /// <summary>
    /// Message that is sent to Apc to create an manual call.
    /// </summary>
    public class AGTManualCall : MessageBase
    {
        private GenericMessage genericMesage;

        /// <summary>
        /// Creates the new message from phone number.
        /// </summary>
        /// <param name="phoneNo">phone number to call</param>
        public AGTManualCall(string phoneNo)
        {
            // The phone number is the only argument and is passed through unchanged.
            this.genericMesage = new GenericMessage(this.HeaderKeyword, new string[] { phoneNo });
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
