/*
 * Builds the AGTLogIoStart command without arguments. GenericMessage assembles and caches the text
 * when this object is constructed.
 */
namespace ApcAgentApi.Messages
{
    public class AGTLogIoStart : MessageBase
    {
        private GenericMessage genericMesage;

        public AGTLogIoStart()
        {
            genericMesage = new GenericMessage(this.HeaderKeyword, null);
        }

        public override string GetMessageString()
        {
            return genericMesage.GetMessageString();
        }
    }
}
