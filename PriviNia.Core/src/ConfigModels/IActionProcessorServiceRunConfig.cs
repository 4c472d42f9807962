namespace PriviNia.Core.ConfigModels
{
	/// <summary>
	/// This interface is mostly a development hack until we finalize our approach to delegating service jobs to external hosts.
	/// 
	/// The idea is that the ActionProcessor might include the specific action instances to process.
	/// </summary>
	public interface IActionProcessorServiceRunConfig
	{
		/// <summary>
		/// Holds action instance ids as strings; a null or empty array carries no specific
		/// instances.
		/// </summary>
		string[] ActionInstanceIds { get; set; }
	}
}
