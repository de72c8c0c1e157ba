/*
 * Builds AGTSetPassword with three segments in a fixed order: user id, old password, new password.
 * Each one is prefixed with RS in the framed text.
 */
namespace ApcAgentApi.Messages
{
    public class AGTSetPassword : MessageBase
    {
        private GenericMessage genericMesage;

        public AGTSetPassword(string userId, string oldPassword, string newPassword)
        {
            genericMesage = new GenericMessage(this.HeaderKeyword, new string[] { userId, oldPassword, newPassword });
        }

        public override string GetMessageString()
        {
            return genericMesage.GetMessageString();
        }
    }
}
