/*
 * Command message that sends one tenant name, wrapping a GenericMessage built from the inherited
 * HeaderKeyword.
 */
namespace ApcAgentApi.Messages
{
    public class AGTSetTenant : MessageBase
    {
        GenericMessage genericMesage;

        /// <summary>
        /// The tenant name is the only segment, and SendMessage matches the reply by the same
        /// HeaderKeyword.
        /// </summary>
        public AGTSetTenant(string tenantName )
        {
            genericMesage = new GenericMessage(
                HeaderKeyword,
                new string[] { tenantName }
            );
        }

        override public string GetMessageString()
        {
            return genericMesage.GetMessageString();
        }
    }
}
