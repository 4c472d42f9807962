/*
 * Handles non-contract AR invoice batch entries: the header step deactivates Contract and JCCo and
 * reports success, and each new line is prepared by LineTypeValidators.NewMaterialLine.
 */
using GnetLogger;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using System.Data;
using System.Threading.Tasks;
using PriviNia.Core;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ar.v2._Models;
using Velrilin.Attachments.Vista.ar.v2.batch_entries._Services;

namespace Velrilin.Attachments.Vista.ar.v2.batch_entries.add_non_contract_inv
{
    public class Handler : AddInvoiceBatchEntryHandlerBase
    {
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext) { }

        protected override Task<BaseEventReturn> BeforeAddInvoiceBatchEntry(BatchEntryConfig batchEntryConfig, JObject inputJObject, Form form, IDbTransaction transaction)
        {
            // Contract and JCCo are deactivated rather than cleared, and the result is always a
            // success with no message.
            form.DeactivateFormProperties(new string[] { "Contract", "JCCo" });
            return Task.FromResult(new BaseEventReturn { Success = true });
        }

        /// <summary>
        /// Every line, whatever its type, goes through the material line setup.
        /// </summary>
        protected override void BeforeAddNewLine(AddLineParams addLineParams)
        {
            LineTypeValidators.NewMaterialLine(addLineParams);
        }
    }
}
