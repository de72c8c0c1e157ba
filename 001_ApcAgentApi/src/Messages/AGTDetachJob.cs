/*
 * Builds the AGTDetachJob command with no segments, so GenericMessage produces only the header
 * followed by the ETX terminator.
 */
namespace ApcAgentApi.Messages
{
    public class AGTDetachJob : MessageBase
    {
        private GenericMessage genericMesage;

        public AGTDetachJob()
        {
            genericMesage = new GenericMessage(this.HeaderKeyword, null);
        }

        public override string GetMessageString()
        {
            return genericMesage.GetMessageString();
        }
    }
}
