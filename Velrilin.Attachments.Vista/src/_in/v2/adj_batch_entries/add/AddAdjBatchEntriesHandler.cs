/*
 * Adds an entry to an "IN Adj" batch through the INAdjustments form for the INAB table, using
 * BatchEntryAddHandlerBase. Before the base action runs, it activates the cost fields, fixes the
 * batch and transaction types, and defaults the date and units. It then applies the cost override
 * rule and derives the total cost and the GL company.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.JsonUtilities.ActionModels;
using Velrilin.Attachments.Vista.ActionProcessor.BatchEntryOperations.v1;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormTooling;

namespace Velrilin.Attachments.Vista._in.v2.adj_batch_entries.add;

public class AddAdjBatchEntriesHandler : BatchEntryAddHandlerBase
{
    public AddAdjBatchEntriesHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
        : base(systemConfig, logger, organizationContext,
            "INAB",
            "in/2/data/adj_batch_entries",
            "INAdjustments",
            null, false)
    {
    }

    protected override Task<BaseEventReturn> BeforeBatchEntryAction(BatchEntryConfig batchEntryConfig, JObject inputJObject, Form form, IDbTransaction transaction)
    {
        form.ActivateFormProperties(new[]
        {
            "MatlGroup",
            "GLAcct",
            "UM",
            "UnitCost",
            "ECM",
        });
        form.SetFormPropertyAndActivate("BatchTransType", "A", transaction);
        form.SetFormPropertyAndActivate("BatchType", "IN Adj", transaction);
        // DateTime.Now.Date uses the server's local date with the time part removed.
        form.ApplyDefaultValueIfNotSet("ActDate", DateTime.Now.Date, transaction);
        // Units defaults to the string "0", so CalcTotalCost does not see it as empty. Example:
        // with no Units input and UnitCost 5, the total becomes "0.00".
        form.ApplyDefaultValueIfNotSet("Units", "0", transaction);
        // This runs before the TotalCost default, so TotalCost has already lost its set state
        // whenever the override is not "Y".
        AdjBatchEntriesFunctions.ApplyCostOverrideConfig(form);
        form.ValidateProperty("Material");
        // CalcTotalCost reads Units and UnitCost as they stand after the defaults and the override
        // rule above. If UnitCost is empty, the result is "0".
        form.ApplyDefaultValueIfNotSet("TotalCost", AdjBatchEntriesFunctions.CalcTotalCost(form), transaction);
        // GLCo is taken as an object from the property at DEFAULT_GO_CO_SEQ (74) and is not
        // converted.
        form.SetFormPropertyAndActivate("GLCo", form.PropValue<object>(AdjBatchEntriesConstants.DEFAULT_GO_CO_SEQ), transaction);
        return base.BeforeBatchEntryAction(batchEntryConfig, inputJObject, form, transaction);
    }
}
