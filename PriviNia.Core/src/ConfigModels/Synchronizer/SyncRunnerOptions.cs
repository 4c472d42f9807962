namespace PriviNia.Core.ConfigModels.Synchronizer
{
	/// <summary>
	/// Values are not flags: Both is 33, not Insert | Update, so test with equality.
	/// </summary>
	public enum SyncRunnerOptions
	{
		Insert = 11,
		Update = 22,
		Both = 33,

		/// <summary>
		/// The run modes a relationship runs in (combined with |, e.g. all three for a relationship
		/// that runs whatever the mode): the nightly run, a manual incremental run, a manual full run.
		/// </summary>
		Nightly = 1,
		IncrementalManualSyncOnly = 2,
		FullManualSyncOnly = 4,

		/// <summary>
		/// For records raised by events (usage, time entries, invoices) that a run writes as they come.
		/// </summary>
		ManualEvents = 44
	}
}
