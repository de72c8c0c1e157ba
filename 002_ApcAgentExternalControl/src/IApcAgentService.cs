/*
 * This session-based duplex contract is served over the named pipe. Clients subscribe to get
 * events through IApcAgentCallback, push events to all subscribers, or forward commands. A session
 * is required because its id serves as the subscriber id.
 */
using System;
using System.ServiceModel;

namespace ApcAgentExternalControl
{
    [ServiceContract(SessionMode = SessionMode.Required, CallbackContract = typeof(IApcAgentCallback))]
    public interface IApcAgentService
    {
        [OperationContract]
        void SendMessageToExternalController(EventType eventType, String[] parameters);

        [OperationContract]
        bool IsAlive(String subscribeId);

        [OperationContract]
        String Subscribe();

        [OperationContract]
        bool Unsubscribe(String subscribeId);

        [OperationContract]
        void SendMessageToAgent(string message);

        [OperationContract]
        void ForceLogout();
    }
}
