/*
 * Lists two version values; the ApcApi constructor takes one as its first argument.
 */
namespace ApcAgentApi.Enums
{
    public enum ApcVersion
    {
        APC50,
        APC51
    }
}
