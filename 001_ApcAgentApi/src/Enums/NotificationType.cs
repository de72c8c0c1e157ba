/*
 * Kinds of Notification passed to the ApcApi callback, one for each handler that ApcApi registers.
 */
namespace ApcAgentApi.Enums
{
    public enum NotificationType
    {
        CallNotify,
        EndOfJobNotify,
        ConnectionEstablished,
        JobTransLink,
        JobTransRequest,
        HeadsetConnBroken,
        AutoReleaseLine,
        PreviewRecord,
        UnitEnd,
        MessageReceived,
        SystemError,
        XferCustHangup,
        AGTXferTrunkHangup,
        AGTAORNotify,
        /// <summary>
        /// AGTIicbOnline and AGTNoFurtherWork come from response messages rather than notification
        /// messages.
        /// </summary>
        AGTIicbOnline,
        AGTIicbOffline,
        AGTIicbFeNotif,
        AGTIicbAbort,
        AGTNoFurtherWork
    }
}
