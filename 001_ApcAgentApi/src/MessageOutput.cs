using ApcAgentApi.Enums;

namespace ApcAgentApi
{
    /// <summary>
    /// Parsed server reply: return code, command status, error details and command output.
    /// </summary>
    public class MessageOutput
    {
        public MessageReturnCode MessageReturnCode { get; set; }
        public CommandStatus CommandStatus { get; set; }
        public string[] ErrorInformation { get; set; }
        public string[] CommandOutput { get; set; }
        public MessageHeader MessageHeader { get; set; }

        internal MessageOutput() { }    //no need for public constructor, it is returned by API

    }
}
