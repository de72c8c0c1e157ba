/*
 * Builds the AGTManagedCall command with no segments. Renaming the class would change the keyword
 * that is sent, because HeaderKeyword uses the class name.
 */
namespace ApcAgentApi.Messages
{
    public class AGTManagedCall : MessageBase
    {
        private GenericMessage genericMesage;

        public AGTManagedCall()
        {
            genericMesage = new GenericMessage(this.HeaderKeyword, null);
        }

        public override string GetMessageString()
        {
            return genericMesage.GetMessageString();
        }
    }
}
