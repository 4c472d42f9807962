namespace PriviNia.Core.ApiSystemModels
{
	/// <summary>
	/// SendFullRecordSets is 0, so an unset value means full record sets are sent.
	/// </summary>
	public enum StreamUploadMode
	{
		SendFullRecordSets = 0,
		SendDeltas = 1
	}
}
