/*
 * The server calls these host-side hooks to forward commands and write log lines.
 */
using System;

namespace ApcAgentExternalControl
{
    public interface IControllerInterface
    {
        void SendMessageToAgent(String message);
        void ForceLogout();
        void ExternalControllerLogAction(String logMessage);
    }
}
