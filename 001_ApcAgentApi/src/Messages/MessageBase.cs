/*
 * Base for outgoing messages. HeaderKeyword is the concrete class's runtime name, for example
 * AGTHoldCall.
 */
using ApcAgentApi.Enums;

namespace ApcAgentApi.Messages
{
    public abstract class MessageBase
    {
        public string HeaderKeyword
        {
            get { return GetType().Name; }
        }

        public abstract string GetMessageString();
    }
}
