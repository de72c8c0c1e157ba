/*
 * Builds AGTReadField with the requested field name as its only segment, placed after the header
 * and an RS separator and ended by ETX.
 */
namespace ApcAgentApi.Messages
{
    public class AGTReadField : MessageBase
    {
        private GenericMessage genericMesage;

        public AGTReadField(string fieldName)
        {
            genericMesage = new GenericMessage(this.HeaderKeyword, new string[] { fieldName });
        }

        public override string GetMessageString()
        {
            return genericMesage.GetMessageString();
        }
    }
}
