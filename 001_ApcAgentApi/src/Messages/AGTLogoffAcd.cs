/*
 * Builds the AGTLogoffAcd command with no arguments. The header records a segment count of zero
 * because no segments are passed.
 */
namespace ApcAgentApi.Messages
{
    public class AGTLogoffAcd : MessageBase
    {
        private GenericMessage genericMesage;

        public AGTLogoffAcd()
        {
            genericMesage = new GenericMessage(this.HeaderKeyword, null);
        }

        public override string GetMessageString()
        {
            return genericMesage.GetMessageString();
        }
    }
}
