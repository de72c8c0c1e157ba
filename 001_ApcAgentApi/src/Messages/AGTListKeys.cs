using System;

namespace ApcAgentApi.Messages
{
    /// <summary>
    /// Message that is sent to Apc to get list of available keys.
    /// </summary>
    public class AGTListKeys : MessageBase
    {
        #region Private fields
        private GenericMessage genericMesage;
        #endregion

        /// <summary>
        /// Creates the new message
        /// </summary>
        public AGTListKeys(bool arbitrary)
        {
            // In the arbitrary form, the overload that takes a bool is used with a single
            // empty-string argument. In the plain form, the message is only the header.
            if (!arbitrary)
            {
                genericMesage = new GenericMessage(this.HeaderKeyword, null);
            }
            else
            {
                genericMesage = new GenericMessage(this.HeaderKeyword, true, new string[] { "" });
            }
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
