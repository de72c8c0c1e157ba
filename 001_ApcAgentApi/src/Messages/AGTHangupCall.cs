/*
 * Builds the AGTHangupCall command with no segments. The text is fixed at construction and
 * returned unchanged on every call.
 */
namespace ApcAgentApi.Messages
{
    public class AGTHangupCall : MessageBase
    {
        private GenericMessage genericMesage;

        public AGTHangupCall()
        {
            genericMesage = new GenericMessage(this.HeaderKeyword, null);
        }

        public override string GetMessageString()
        {
            return genericMesage.GetMessageString();
        }
    }
}
