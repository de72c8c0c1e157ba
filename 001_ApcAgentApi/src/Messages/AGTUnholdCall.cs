/*
 * Builds the AGTUnholdCall command with no segments. The framed text is computed once in the
 * constructor and reused by GetMessageString.
 */
namespace ApcAgentApi.Messages
{
    public class AGTUnholdCall : MessageBase
    {
        private GenericMessage genericMesage; 

        public AGTUnholdCall()
        {
            genericMesage = new GenericMessage(this.HeaderKeyword, null);
        }

        public override string GetMessageString()
        {
            return genericMesage.GetMessageString();
        }
    }
}
