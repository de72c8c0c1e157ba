using System;
using ApcAgentApi.Enums;

namespace ApcAgentApi.Messages
{
    /// <summary>
    /// Message that is sent to Apc to pass through agent fields.
    /// </summary>
    public class AGTUpdateField : MessageBase
    {
        private GenericMessage genericMesage;

        /// <summary>
        /// Creates the new message from name and value of the field.
        /// </summary>
        /// <param name="dataFieldName">name of the field</param>
        /// <param name="dataFieldValue">value of the field</param>
        public AGTUpdateField(string dataFieldName, string dataFieldValue)
        {
            // The order is fixed: the literal "O", then the field name, then the value.
            this.genericMesage = new GenericMessage(this.HeaderKeyword, new string[] { "O", dataFieldName, dataFieldValue });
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
