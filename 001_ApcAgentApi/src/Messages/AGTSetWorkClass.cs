using System;
using ApcAgentApi.Enums;

namespace ApcAgentApi.Messages
{
    /// <summary>
    /// Message that is sent to Apc to set agent's work class.
    /// </summary>
    public class AGTSetWorkClass : MessageBase
    {
        private GenericMessage genericMesage;

        /// <summary>
        /// Creates the new message from work class.
        /// </summary>
        /// <param name="workClass">work class of the agent</param>
        public AGTSetWorkClass(WorkClassType workClass)
        {
            // The wire value is the StringValue attribute of the enum member; a member without
            // that attribute gives null.
            this.genericMesage = new GenericMessage(this.HeaderKeyword, new string[] { workClass.GetStringValue() });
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
