/*
 * Adds EM meter reading entries through BatchEntryAddHandlerBase. Its only hook maps and validates
 * the form with EmMeterEntryUtil.MapMeterHeader before the base class performs the add.
 */
using System.Data;
using System.Threading.Tasks;
using GnetLogger;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ActionProcessor.BatchEntryOperations.v1;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using PriviNia.Core;
using Velrilin.Attachments.Vista.FormTooling;

namespace Velrilin.Attachments.Vista.em.v2.meter_batch_entries.add
{
    public class Handler : BatchEntryAddHandlerBase
    {
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) 
            : base(systemConfig, logger, organizationContext, "EMBF", "em/2/data/meter_batch_entries", "EMMeterReadings")
        {
        }

		/// <summary>
		/// Contains no await, so the method runs synchronously and returns a completed task.
		/// </summary>
		protected override async Task<BaseEventReturn> BeforeBatchEntryAction(
		    BatchEntryConfig batchEntryConfig, JObject inputJObject,
			Form form, IDbTransaction transaction)
		{
			// A non-null result is a validation failure and is passed back unchanged. Null means
			// the form is ready.
			var validationError = EmMeterEntryUtil.MapMeterHeader(form, inputJObject, batchEntryConfig, transaction);
            if (validationError != null)
            {
                return validationError;
            }
            return new BaseEventReturn { Success = true };
        }
    }
}
