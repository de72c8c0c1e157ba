using System;
using ApcAgentApi.Enums;

namespace ApcAgentApi.Messages
{
    /// <summary>
    /// Message that is sent to Apc to set the data field.
    /// </summary>
    public class AGTSetDataField : MessageBase
    {
        private GenericMessage genericMesage;

        /// <summary>
        /// Creates the new message from name of the data field.
        /// </summary>
        /// <param name="dataField">name of the data field</param>
        public AGTSetDataField(string dataField)
        {
            // The order is fixed: the literal "O", then the field name.
            this.genericMesage = new GenericMessage(this.HeaderKeyword, new string[] { "O", dataField });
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
