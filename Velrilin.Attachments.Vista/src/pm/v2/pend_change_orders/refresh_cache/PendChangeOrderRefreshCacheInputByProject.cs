using System.Data;
using Newtonsoft.Json;
using Velrilin.Attachments.Vista.shared.refresh_cache;

namespace Velrilin.Attachments.Vista.pm.v2.pend_change_orders.refresh_cache
{
	/// <summary>
	/// Refresh input that targets every change order in one project.
	/// </summary>
	public class PendChangeOrderRefreshCacheInputByProject : IRefreshCacheInput
	{
		#region JSON_Attributes
		[JsonProperty("__mode")]
		public string Mode { get; set; }

		[JsonProperty("PMCo")]
		public int? PMCo { get; set; }

		[JsonProperty("Project")]
		public string? Project { get; set; }

		[JsonProperty("__EnableRefreshCacheDeleteDetection")]
		public bool EnableRefreshDeletedRecords { get; set; }
		#endregion

		/// <summary>
		/// Validates the input parameters using IValidationProvider, which is registered when building the interface system.
		/// </summary>
		/// <param name="connection"></param>
		/// <returns>
		/// A tuple where item1 represents whether the validation succeeded
		/// item 2 represents the error message (if any)
		/// item 3 is additional info that will be passed on the error object on the failed outcome
		/// </returns>
		public (bool, string, string) Validate(IDbConnection? connection = null)
		{
			// Always succeeds, even when PMCo or Project is missing.
			return (true, string.Empty, string.Empty);
		}
	}
}
