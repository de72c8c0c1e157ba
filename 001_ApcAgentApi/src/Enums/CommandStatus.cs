/*
 * Status from a message's first segment: "0" means Success and "1" means Fail.
 */
namespace ApcAgentApi.Enums
{
    public enum CommandStatus
    {
        [StringValue("0")]Success,
        [StringValue("1")]Fail,
        [StringValue("UNKNOWN CODE")]UnknownCode
    }
}
