namespace PriviNia.Core.Integrations
{
	public enum IntegrationComponentActivationState
	{
		/// <summary>
		/// States are ordered 0, 100, 200, 300, 400, and the gaps allow new states to go in
		/// between.
		/// </summary>
		Inactive = 0,

		/// <summary>
		/// We haven't determined if a full wipe and sync is needed yet, but we are almost ready to transition to a new state that will enable it.
		/// 
		/// This is somewhat heuristic, but once a source or target system has been running for a few days it could be said that changes made to the source or target system
		/// subsequent to that will be natural, legitimate changes and therefore we can use a smaller sync window to delta sync as opposed to full wipe/sync.
		/// 
		/// This might take a few days to determine naturally. We could also conceivably attempt to test equality semantically in a read only fashion prior to actually
		/// committing to a full wipe and sync.
		/// 
		/// In the case where the agent is out of date, this state will tend to last indefinitely.
		/// </summary>
		EvaluatingForDataAudit = 100,

		/// <summary>
		/// Indicates that a full wipe and sync is required -- i.e. we found that, after comparing the state of the connected service to what we are prepared to sync,
		/// that a wipe and sync is needed.
		/// </summary>
		DataAuditNeeded = 200,

		/// <summary>
		/// Used to indicate that a full wipe and sync has completed and the next step is to activate this active state, without performing another wipe and sync.
		/// </summary>
		ReadyForActivation = 300,

		/// <summary>
		/// Indicating the steady state of the ActivationState.
		/// </summary>
		Active = 400
	}
}
