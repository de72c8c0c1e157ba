/*
 * Builds the AGTReleaseLine command. Its single segment is the string that GetStringValue produces
 * for the given AgentKeyType value, framed by GenericMessage.
 */
using ApcAgentApi.Enums;

namespace ApcAgentApi.Messages
{
    public class AGTReleaseLine : MessageBase
    {
        private GenericMessage genericMesage;

        public AGTReleaseLine(AgentKeyType agentKeyType)
        {
            genericMesage = new GenericMessage(this.HeaderKeyword, 
                new string[] { agentKeyType.GetStringValue() });
        }

        public override string GetMessageString()
        {
            return genericMesage.GetMessageString();
        }
    }
}
