using System;
using ApcAgentApi.Enums;

namespace ApcAgentApi.Messages
{
    /// <summary>
    /// Message that is sent to Apc to get the screen.
    /// </summary>
    public class AGTGetScreen : MessageBase
    {
        private GenericMessage genericMesage;

        /// <summary>
        /// Creates the new message from name of the job.
        /// </summary>
        /// <param name="jobname">name of the job</param>
        public AGTGetScreen(string jobname)
        {
            // The job name is the only argument and is passed through unchanged.
            this.genericMesage = new GenericMessage(this.HeaderKeyword, new string[] { jobname });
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
