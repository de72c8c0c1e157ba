/*
 * Lists the events pushed to subscribers through OnNewEvent, each with a fixed explicit number.
 */
namespace ApcAgentExternalControl
{
    public enum EventType
    {
        AgentOffJob = 0, 
        AgentOnJob = 1,
        AgentIdle = 2,
        AgentPreviewCall = 3,
        AgentOnCall = 4,
        AgentInUpdateMode = 5,
        FinishRecord = 6,
        AgentOnBreak = 7
    }
}
