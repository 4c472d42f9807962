namespace PriviNia.Core.ConfigModels.Synchronizer
{
	/// <summary>
	/// Values are not flags: Both is 33, not Insert | Update, so test with equality.
	/// </summary>
	public enum SyncRunnerOptions
	{
		Insert = 11,
		Update = 22,
		Both = 33
	}
}
