/*
 * Checks and fills the leave batch entry form before the base add handler creates a PRAB entry. An
 * explicit Type must be A, U or R, or the action fails with a message. A missing or empty Type
 * passes the check and then gets the default "U". BatchTransType is always set to "A" for an add.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

using GnetLogger;

using Velrilin.Attachments.Vista.ActionProcessor.BatchEntryOperations.v1;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;
using PriviNia.Core;

using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.pr.v2.leave_batch_entries.add
{
    public class Handler : BatchEntryAddHandlerBase
    {
        /// <summary>
        /// These are the only Type codes accepted. The check uses exact, case-sensitive string
        /// equality, so "u" is rejected.
        /// </summary>
        private readonly string[] LeaveBatchEntryTypes = new string[] { "A", "U", "R" };
        public Handler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext, "PRAB", "pr/2/data/leave_batch_entries", "PRLeaveEntry")
        {            
        }

        protected override async Task<BaseEventReturn> BeforeBatchEntryAction(BatchEntryConfig batchEntryConfig, JObject inputJObject, Form form, IDbTransaction transaction)
        {
            // The null-conditional yields null when Type is absent, which skips validation instead
            // of throwing.
            var type = inputJObject["Type"]?.ToString();
            // Validation runs before the defaults are applied, so a rejected request returns
            // without touching the form.
            if(!String.IsNullOrEmpty(type) && !LeaveBatchEntryTypes.Contains(type))
            {
                return new BaseEventReturn(false, "Type value should be one character: A-Accrual, U-Usage or R-Reset.");
            }
            // Applies "U" only when Type was not given, per the method name.
            form.ApplyDefaultValueIfNotSet("Type", "U", transaction);
            form.SetFormPropertyAndActivate("BatchTransType", "A", transaction);
            return new BaseEventReturn
            {
                Success = true
            };
        }
    }
}
