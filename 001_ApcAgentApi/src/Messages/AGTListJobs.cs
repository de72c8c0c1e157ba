using System;
using ApcAgentApi.Enums;

namespace ApcAgentApi.Messages
{
    /// <summary>
    /// Message that is sent to Apc to get list of available jobs.
    /// </summary>
    public class AGTListJobs : MessageBase
    {
        private GenericMessage genericMesage;

        /// <summary>
        /// Creates the new message
        /// </summary>
        public AGTListJobs()
        {
            // The request always carries the literal argument "A".
            this.genericMesage = new GenericMessage(this.HeaderKeyword, new string[] { "A" });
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
