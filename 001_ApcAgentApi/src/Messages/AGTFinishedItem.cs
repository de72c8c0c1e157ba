/*
 * Builds AGTFinishedItem with the integer code as its one segment, written by int.ToString, so 15
 * is sent as "15".
 */
namespace ApcAgentApi.Messages
{
    public class AGTFinishedItem : MessageBase
    {
        private GenericMessage genericMesage;

        public AGTFinishedItem(int code)
        {
            genericMesage = new GenericMessage(this.HeaderKeyword, new string[] { code.ToString() });
        }

        public override string GetMessageString()
        {
            return genericMesage.GetMessageString();
        }
    }
}
