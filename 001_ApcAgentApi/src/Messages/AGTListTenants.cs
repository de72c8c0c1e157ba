using System;
using ApcAgentApi.Enums;

namespace ApcAgentApi.Messages
{
    /// <summary>
    /// Message for listing tenants
    /// </summary>
    public class AGTListTenants : MessageBase
    {
        GenericMessage genericMesage;

        public AGTListTenants()
        {
            // This message takes no arguments and is only the header keyword.
            genericMesage = new GenericMessage(this.HeaderKeyword, null);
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
