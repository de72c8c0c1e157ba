/*
 * Builds AGTReserveHeadset with the extension as its only segment. Unlike AGTLogonAcd, it appends
 * no second constant segment.
 */
namespace ApcAgentApi.Messages
{
    public class AGTReserveHeadset : MessageBase
    {
        private GenericMessage genericMesage;

        public AGTReserveHeadset(string extension)
        {
            genericMesage = new GenericMessage(this.HeaderKeyword, new string[] { extension });
        }

        public override string GetMessageString()
        {
            return genericMesage.GetMessageString();
        }
    }
}
