/*
 * Header type codes, read from the single character at index 20 of a received header.
 */
namespace ApcAgentApi.Enums
{
    public enum MessageType
    {
        [StringValue("C")]Command,
        [StringValue("P")]Pending,
        [StringValue("D")]Data,
        /// <summary>
        /// ApcApi routes only Response and Notification messages; other types go to no handler or
        /// waiter.
        /// </summary>
        [StringValue("R")]Response,
        [StringValue("N")]Notification,
        [StringValue("B")]Busy,
        [StringValue("UNKNOWN CODE")]UnknownCode
    }
}
