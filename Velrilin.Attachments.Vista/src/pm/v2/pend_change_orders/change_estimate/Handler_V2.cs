using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Utils;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders.Forms_V2;
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Vista.pm.v2.pend_change_orders.change_estimate;

/// <summary>
/// Handles processing of actions related to pending change orders in the Vista system.
/// </summary>
/// <remarks>
/// Inherits from <see cref="ActionHandlerBase"/> and implements the functionality
/// for handling queued actions specific to pending change order form processing.
/// </remarks>
public class Handler_V2 : ActionHandlerBase
{
	/// <summary>
	/// Handles processing of actions related to change order form updates.
	/// Manages transaction lifecycle and response building.
	/// </summary>
	/// <param name="systemConfig">System configuration settings for the Vista interface.</param>
	/// <param name="logger">Logging interface for error tracking and diagnostics.</param>
	/// <param name="organizationContext">Context providing organization-specific information.</param>
	public Handler_V2(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
		: base(systemConfig, logger, organizationContext) { }

	/// <summary>
	/// Processes incoming action requests asynchronously, managing database transactions and form updates.
	/// Handles form validation, updates, and response formatting for the change estimate process.
	/// </summary>
	/// <param name="actionInstance">The action instance contains JSON input and request context.</param>
	/// <param name="cancellationToken">Token to support cancellation of the async operation.</param>
	/// <returns>A QueuedActionHandlerOutcome indicating the success or failure of the action processing.</returns>
	/// <exception cref="System.Exception">Captures and handles any exceptions during form processing and updates.</exception>
	public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(
		ActionInstance actionInstance,
		CancellationToken cancellationToken)
	{
		try
		{
			var inputJObject = JObject.Parse(actionInstance.InputJson);

			// Open connection asynchronously
			using var conn = new System.Data.SqlClient.SqlConnection(SystemConfig.ConnectionString);
			await conn.OpenAsync(cancellationToken);

			using var tr = conn.BeginTransaction();

			// The estimate update runs entirely inside this one transaction, so nothing is written
			// unless it is committed below.
			var saveResults = EstimateFormHandler.CreateForm(tr).Update(inputJObject, tr);

			if (saveResults.Item1)
			{
				// The commit comes before the cache change is built, so the cache is only touched
				// for data that has been stored.
				tr.Commit();

				var responseBuilder = new SuccessResponseBuilder(SystemConfig, Logger);
				// The first saved record supplies both the response body and the keys used for the
				// cache.
				var responseBody = saveResults.Item2.First();
				var cacheChanges = responseBuilder.GetCacheChanges(new _Models.PcoKey
				{
					PMCo = int.Parse(responseBody["PMCo"].ToString()),
					Project = responseBody["Project"].ToString(),
					PCOType = responseBody["PCOType"].ToString(),
					PCO = responseBody["PCO"].ToString()
				}, "upsert");

				return QueuedActionHandlerOutcome.Successful(responseBody, cacheChanges);
			}

			// A failed validation rolls the transaction back and returns the validation messages
			// as the error.
			tr.Rollback();
			return QueuedActionHandlerOutcome.Failed(saveResults.Item3.ConvertToDefaultActionErrorResponse());
		}
		catch (Exception err)
		{
			Logger.Error("An error occurred when handling the action.", err);
			return QueuedActionHandlerOutcome.Failed(err.ConvertToActionErrorResponse());
		}
	}
}
