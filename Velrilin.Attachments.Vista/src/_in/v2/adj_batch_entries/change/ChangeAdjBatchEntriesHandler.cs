/*
 * Changes an existing INAB adjustment entry through the INAdjustments form. It copies the
 * top-level input and then any custom fields onto the form, and applies the cost override rule. It
 * recomputes TotalCost only when the caller changed units or unit cost without supplying a total.
 */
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

namespace Velrilin.Attachments.Vista._in.v2.adj_batch_entries.change;

public class ChangeAdjBatchEntriesHandler : BatchEntryChangeHandlerBase
{
    public ChangeAdjBatchEntriesHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
        : base(systemConfig, logger, organizationContext,
            "INAB",
            "in/2/data/adj_batch_entries",
            "INAdjustments",
            null, false)
    {
    }

    protected override Task<BaseEventReturn> BeforeBatchEntryAction(BatchEntryConfig batchEntryConfig, JObject inputJObject, Form form, IDbTransaction transaction)
    {
        form.SetFormPropertiesAndActivateFromJToken(inputJObject, transaction);
        // Custom fields are applied in a second pass only when "__custom_fields" is a JSON object.
        // Arrays, scalars or a missing key are ignored.
        var customFieldJToken = inputJObject["__custom_fields"];
        if (customFieldJToken is JObject)
        {
            form.SetFormPropertiesAndActivateFromJToken(customFieldJToken, transaction);
        }
        // When the override is not "Y", this clears UnitCost and TotalCost, so the check below
        // then depends on Units alone.
        AdjBatchEntriesFunctions.ApplyCostOverrideConfig(form);
        if (this.ShouldRecalculateTotalCost(form))
        {
            var totalCost = AdjBatchEntriesFunctions.CalcTotalCost(form);
            // The computed total is set and activated, so it is written along with the caller's
            // changes.
            form.SetFormPropertyAndActivate("TotalCost", totalCost, transaction);
        }

        return base.BeforeBatchEntryAction(batchEntryConfig, inputJObject, form, transaction);
    }

    /// <summary>
    /// Example: input with only Units gives true. Input with TotalCost gives false, even if Units
    /// or UnitCost also changed. Input with neither unit field gives false.
    /// </summary>
    private bool ShouldRecalculateTotalCost(Form form)
    {
        var totalCostProperty = form.GetProperty("TotalCost");
        if (totalCostProperty.IsSet)
        {
            return false;
        }

        var unitsProperty = form.GetProperty("Units");
        var unitCostProperty = form.GetProperty("UnitCost");
        return unitsProperty.IsSet || unitCostProperty.IsSet;
    }
}
