/*
 * Changes EM meter reading entries through BatchEntryChangeHandlerBase. It reuses the same header
 * mapping as the add handler and returns the changed entry through ConvertToOutput.
 */
using System.Collections.Generic;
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

namespace Velrilin.Attachments.Vista.em.v2.meter_batch_entries.change
{
    public class Handler : BatchEntryChangeHandlerBase
    {
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext, "EMBF", "em/2/data/meter_batch_entries","EMMeterReadings")
        {

        }
        
        /// <summary>
        /// Runs before the base change action. A non-null result from MapMeterHeader stops the
        /// change with those validation errors.
        /// </summary>
        protected override async Task<BaseEventReturn> BeforeBatchEntryAction(BatchEntryConfig batchEntryConfig, JObject inputJObject, Form form, IDbTransaction transaction)
        {
            var validationError = EmMeterEntryUtil.MapMeterHeader(form, inputJObject, batchEntryConfig, transaction);
            if (validationError != null)
            {
                return validationError;
            }
            return new BaseEventReturn { Success = true };
		}

        /// <summary>
        /// The success output is the changed batch entry converted by the base ConvertToOutput.
        /// </summary>
        protected override object GetSuccessOutput(IDictionary<string, object> batchEntry)
        {
            return ConvertToOutput(batchEntry);
        }
    }
}
