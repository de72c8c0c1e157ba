/*
 * Lists connection and agent work states with fixed numeric values.
 */
namespace ApcAgentExternalControl
{
	public enum State
	{
		Disconnected = 0,
		Connected = 1,
		LoggedToDialer = 2,
		AgentIdle = 3,
		AgentOnCall = 4,
		AgentUpdate = 5,
		WaitingToBeAquired = 6
	};
}
