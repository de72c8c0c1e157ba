/*
 * Clients implement this duplex contract to receive pushed events; it is one-way, so no reply is
 * awaited.
 */
using System.ServiceModel;

namespace ApcAgentExternalControl
{
    public interface IApcAgentCallback
    {
        [OperationContract(IsOneWay = true)]
        void OnNewEvent(string subscribeId, EventType eventType, string[] parameters);
    }
}
