/*
 * Builds the AGTHoldCall command with no segments. Its keyword is the class name, taken through
 * MessageBase.HeaderKeyword.
 */
namespace ApcAgentApi.Messages
{
    public class AGTHoldCall : MessageBase
    {
        private GenericMessage genericMesage;

        public AGTHoldCall()
        {
            genericMesage = new GenericMessage(this.HeaderKeyword, null);
        }

        public override string GetMessageString()
        {
            return genericMesage.GetMessageString();
        }
    }
}
