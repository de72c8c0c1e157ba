/*
 * Builds AGTHookflashLine with the phone number as its only segment. The number is passed through
 * as given, with no check or formatting.
 */
namespace ApcAgentApi.Messages
{
    public class AGTHookflashLine : MessageBase
    {
        private GenericMessage genericMesage;
        
        public AGTHookflashLine(string phoneNo)
        {
            genericMesage = new GenericMessage(this.HeaderKeyword, new string[] { phoneNo });
        }

        public override string GetMessageString()
        {
            return genericMesage.GetMessageString();
        }
    }
}
