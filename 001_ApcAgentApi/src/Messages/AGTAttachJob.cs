using System;
using ApcAgentApi.Enums;

namespace ApcAgentApi.Messages
{
    /// <summary>
    /// Message that is sent to Apc to chose which to work on.
    /// </summary>
    public class AGTAttachJob : MessageBase
    {
        private GenericMessage genericMesage;

        /// <summary>
        /// Creates the new message from name of the job.
        /// </summary>
        /// <param name="jobname">name of the job</param>
        public AGTAttachJob(string jobname)
        {
            // The job name is the only argument, so a null or empty name is passed through to the
            // generic message unchanged.
            this.genericMesage = new GenericMessage(this.HeaderKeyword, new string[] { jobname });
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
