/*
 * Maps the two agent key actions to their wire strings through the StringValue attribute, with an
 * UnknownCode member.
 */
namespace ApcAgentApi.Enums
{
    public enum AgentKeyType
    {
        [StringValue("cancel_call")]
        CancelCall          =0,
        [StringValue("call_complete")]
        CallComplete        =1,
        [StringValue("UNKNOWN CODE")]
        UnknownCode         =2
    }
}
