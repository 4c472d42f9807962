using System.Threading.Tasks;
using Velrilin.Attachments.Vista.ActionProcessor.BatchEntryOperations.v1;
using Velrilin.Core.InterfaceSystem;
using Velrilin.Attachments.Vista.ConfigModels;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.FormTooling;
using System.Data;
using GnetLogger;
using PriviNia.Core;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista._in.v2._Models;

namespace Velrilin.Attachments.Vista._in.v2.transfer_bat_entries.change
{
	public class ChangeTransferBatchEntriesActionHandler : BatchEntryChangeHandlerBase
	{
		public ChangeTransferBatchEntriesActionHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) 
			: base(systemConfig, logger, organizationContext, "INTB", "in/2/data/transfer_bat_entries", "INTransfer", skipOldLockLogic: false)
		{}

		/// <summary>
		/// This hook runs before the base change action and returns whatever the base hook returns.
		/// </summary>
		protected override Task<BaseEventReturn> BeforeBatchEntryAction(BatchEntryConfig batchEntryConfig, JObject inputJObject, Form form, IDbTransaction transaction)
		{
			// for the IN batch entry forms,
			// if the form is initialized while the batch is in the 'Awaiting Approval' or 'Approved' batch statuses validation issues can occur,
			// so setting the form properties as part of this process instead
			form.SetFormPropertiesAndActivateFromJToken(inputJObject, transaction);

			// custom fields (more than 30 payload columns in viewpoint db) are handled within a sub object in input jobject with key '__custom_fields'
			var customFields = inputJObject["__custom_fields"] as JObject;

			if (customFields != null)
			{
				form.SetFormPropertiesAndActivateFromJToken(customFields, transaction);
			}

			// Runs after all input is applied, so a cost that is not overridden clears any cost
			// values the payload just set.
			form.ApplyCostOverrideConfig();

			if (!form.ShouldRecalculateTotalCost())
				return base.BeforeBatchEntryAction(batchEntryConfig, inputJObject, form, transaction);

			// Recomputes TotalCost from quantity and cost only when a cost input changed and no
			// total was sent.
			form.SetFormPropertyAndActivate("TotalCost", form.CalcTotalCost(), transaction);

			return base.BeforeBatchEntryAction(batchEntryConfig, inputJObject, form, transaction);
		}
	}
}
