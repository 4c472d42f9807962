namespace PriviNia.Core.ApiSystemModels
{
	/// <summary>
	/// SendFullRecordSets is 0, so an unset value means full record sets are sent.
	/// </summary>
	public enum StreamUploadMode
	{
		SendFullRecordSets = 0,
		SendDeltas = 1,
		// Every cache is applied in upload order (the upload processor's per-record path).
		Bulk = 2,
		// Rows that already failed are filtered out by the processor.
		FilterFailed = 3,
		// Every upload of the object is processed, not only those of its latest run (generic connector).
		Stream = 4
	}
}
