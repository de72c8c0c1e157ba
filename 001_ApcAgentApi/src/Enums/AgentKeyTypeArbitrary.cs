/*
 * Maps each arbitrary agent key action to the upper-case word sent on the wire, using the
 * StringValue attribute; the integer values run in order from 0 to 21.
 */
namespace ApcAgentApi.Enums
{
    public enum AgentKeyTypeArbitrary
    {
        [StringValue("CALL")]
        Call        = 0,
        [StringValue("CANCEL")]
        Cancel      = 1,
        [StringValue("DIAL")]
        Dial        = 2,
        [StringValue("DIALDIGIT")]
        DialDigit   = 3,
        [StringValue("DONE")]
        Done        = 4,
        [StringValue("EAR_VOLUME")]
        EarVolume   = 5,
        [StringValue("HANGUP")]
        Hangup      = 6,
        [StringValue("HOLD")]
        Hold        = 7,
        [StringValue("HOME")]
        Home        = 8,
        [StringValue("HOOKFLASH")]
        Hookflash   = 9,
        [StringValue("MOUTH_VOLUME")]
        MouthVolume = 10,
        [StringValue("MASTER")]
        Master      = 11,
        [StringValue("RELEASE")]
        Release     = 12,
        [StringValue("LOGOUT")]
        Logout      = 13,
        [StringValue("DO_NOT_CALL")]
        DoNotCall   = 14,
        [StringValue("MCALL")]
        Mcall       = 15,
        [StringValue("RECALL")]
        Recall      = 16,
        [StringValue("TRANSFER")]
        Transfer    = 17,
        [StringValue("UNHOLD")]
        Unhold      = 18,
        [StringValue("MOFLASH_S")]
        Moflashs    = 19,
        [StringValue("MOFLASH_B")]
        Moflashb    = 20,
        /// <summary>
        /// UnknownCode carries the text "UNKNOWN CODE", which no other member of this enum uses.
        /// </summary>
        [StringValue("UNKNOWN CODE")]
        UnknownCode = 21
    }
}
