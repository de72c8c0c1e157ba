/*
 * Maps each work class to its single-letter wire code through StringValue.
 */
namespace ApcAgentApi.Enums
{
    public enum WorkClassType
    {
        [StringValue("I")]Inbound,
        [StringValue("O")]Outbound,
        [StringValue("B")]Blend,
        [StringValue("P")]PersonToPerson,
        [StringValue("M")]Managed
    }
}
