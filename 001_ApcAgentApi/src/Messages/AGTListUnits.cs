/*
 * Builds the AGTListUnits command with no segments, so the serialized text is just the header
 * followed by ETX.
 */
namespace ApcAgentApi.Messages
{
    public class AGTListUnits : MessageBase
    {
        private GenericMessage genericMesage;

        public AGTListUnits()
        {
            genericMesage = new GenericMessage(this.HeaderKeyword, null);
        }

        public override string GetMessageString()
        {
            return genericMesage.GetMessageString();
        }
    }
}
