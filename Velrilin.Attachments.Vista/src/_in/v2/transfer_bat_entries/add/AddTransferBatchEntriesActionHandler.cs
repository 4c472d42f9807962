using System;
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
using System.Dynamic;
using System.Linq;

namespace Velrilin.Attachments.Vista._in.v2.transfer_bat_entries.add
{
	public class AddTransferBatchEntriesActionHandler : BatchEntryAddHandlerBase
	{
		public AddTransferBatchEntriesActionHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) 
			: base(systemConfig, logger, organizationContext, "INTB", "in/2/data/transfer_bat_entries", "INTransfer", skipOldLockLogic: false)
		{}

		protected override Task<BaseEventReturn> BeforeBatchEntryAction(BatchEntryConfig batchEntryConfig, JObject inputJObject, Form form, IDbTransaction transaction)
		{
			// The form is activated with these properties first, because later fields depend on
			// them.
			var propsToInitializeFormWith = new[]
			{
				//these properties have dependent child entries and we initialize the form with them to avoid errors setting their values later:
				//ie. Auto-populating MatlGroup and ActDate, Azzert allowing the UM to be set to 'N/A' if MatlGroup = 'HQ',  etc.
				"MatlGroup", //required
				"ActDate", //required
				"UM", 
				"UnitCost",
				"ECM",
			};

			//initialize form with values from json
			form.ActivateFormProperties(propsToInitializeFormWith);

			//defaults where needed
			//'ActDate' - today
			form.ApplyDefaultValueIfNotSet("ActDate", DateTime.Now.Date, transaction);

			//cost override handling
			form.ApplyCostOverrideConfig();

			//validate material property.  this will initialize the TransToLoc, TransToLocUM, TransToLocMatlGroup And TransToLocMatl properties based on 
			//the value passed.  if we don't do this, then the transaction will fail and the user will never know why.
			form.ValidateProperty("Material");

			//defaults where needed
			//'ECM' - E
			form.ApplyDefaultValueIfNotSet("ECM", "E", transaction);

			//'TotalCost' - qty * cost (additional calcs where need if user also decided to pass a cost UM value)
			//only if cost override is not in effect
			form.ApplyDefaultValueIfNotSet("TotalCost", () => form.CalcTotalCost(), transaction);

			return base.BeforeBatchEntryAction(batchEntryConfig, inputJObject, form, transaction);
		}
	}
}
