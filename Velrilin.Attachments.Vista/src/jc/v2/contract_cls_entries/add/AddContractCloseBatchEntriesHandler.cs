/*
 * Adds entries to contract close batches on top of BatchEntryAddHandlerBase, which is given the
 * table "JCXB", the route "jc/2/data/contract_cls_entries" and the name "JCCMClose". Its only
 * override fills in BatchSeq, CloseDate and SoftFinal on the form when the input leaves them out.
 */
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ActionProcessor.BatchEntryOperations.v1;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using Velrilin.Attachments.Vista.jc.v2.contract_cls_entries.add;
using System;
using System.Data;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.jc.v2.contract_cls_entries.add
{
    public class AddContractCloseBatchEntriesHandler : BatchEntryAddHandlerBase
    {
        public AddContractCloseBatchEntriesHandler(ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext) : base(systemConfig, logger, organizationContext, 
            "JCXB", 
            "jc/2/data/contract_cls_entries", 
            "JCCMClose")
        { }

        /// <summary>
        /// Always reports success. All of its form writes use the transaction it is given.
        /// </summary>
        protected override async Task<BaseEventReturn> BeforeBatchEntryAction(BatchEntryConfig batchEntryConfig, JObject inputJObject, FormTooling.Form form, IDbTransaction transaction)
        {
            form.ActivateFormProperties(new[] { "BatchSeq" });

            // A missing or empty BatchSeq gets the next sequence number, read under the same
            // transaction. A supplied value is kept.
            if ((string.IsNullOrEmpty(inputJObject["BatchSeq"]?.ToString())))
                form.SetFormPropertyAndActivate("BatchSeq", GetNextSequenceNumber(transaction), transaction);

            // CloseDate defaults to the local machine's current date, formatted as year-month-day
            // text. Like SoftFinal, it is set only when no value is already present.
            form.ApplyDefaultValueIfNotSet("CloseDate", DateTime.Now.ToString("yyyy-MM-dd"), transaction);
            form.ApplyDefaultValueIfNotSet("SoftFinal", "S", transaction);

            return new BaseEventReturn() { Success = true };
        }
    }
}
