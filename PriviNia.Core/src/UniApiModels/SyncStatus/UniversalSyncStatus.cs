namespace PriviNia.Core.UniApiModels.SyncStatus
{
	/// <summary>
	/// Synced is 0, so an unset status reads as Synced.
	/// </summary>
	public enum UniversalSyncStatus
	{
		/// <summary>
		/// Represents in sync state
		/// </summary>
		Synced = 0,

		/// <summary>
		/// The record in the universal staging model has not yet been moved to a conformed
		/// model yet.
		/// </summary>
		Pending = 1,

		/// <summary>
		/// The record was imported to the conformed model but did not succeed in syncing from the conformed model to the
		/// service model.
		/// </summary>
		Failed = 2
	}
}
