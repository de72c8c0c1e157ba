/*
 * Builds the AGTLogonAcd command with two segments: the given extension, then the constant "1".
 * The header's segment count is therefore two.
 */
namespace ApcAgentApi.Messages
{
    public class AGTLogonAcd : MessageBase
    {
        private GenericMessage genericMesage;
                            
        public AGTLogonAcd(string extension)
        {
            genericMesage = new GenericMessage(this.HeaderKeyword, new string[] { extension, "1" });
        }

        public override string GetMessageString()
        {
            return genericMesage.GetMessageString();
        }
    }
}
