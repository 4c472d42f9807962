/*
 * Holds the cost helpers shared by the add and change handlers for adjustment entries. One
 * computes the total cost from units and unit cost, and the other clears the cost fields unless
 * the cost override flag is "Y".
 */
using Velrilin.Attachments.Vista.FormTooling;

namespace Velrilin.Attachments.Vista._in.v2.adj_batch_entries;

public class AdjBatchEntriesFunctions
{
    public static string CalcTotalCost(Form form)
    {
        var units = form.PropValue<object>(AdjBatchEntriesConstants.UNITS_SEQ)?.ToString();
        var unitCost = form.PropValue<object>(AdjBatchEntriesConstants.UNIT_COST_SEQ)?.ToString();
        // If either value is null or empty, the method returns "0" without the typed decimal reads
        // below.
        if (string.IsNullOrEmpty(units) || string.IsNullOrEmpty(unitCost)) { return "0"; }
        var vUnits = form.PropValue<decimal>(AdjBatchEntriesConstants.UNITS_SEQ);
        var vUnitCost = form.PropValue<decimal>(AdjBatchEntriesConstants.UNIT_COST_SEQ);
        // Example: Units 3 and UnitCost 12.5 give 37.5, which formats as "37.50". The format keeps
        // at least one integer digit and exactly two decimals, with no grouping.
        return decimal.Multiply(vUnits, vUnitCost).ToString("#########0.00");
    }

    public static void ApplyCostOverrideConfig(Form form)
    {
        // Any value other than exactly "Y", including null or "y", clears the set state of
        // UnitCost, ECM and TotalCost.
        if (form.PropValue<string>(AdjBatchEntriesConstants.COST_OVERRIDE_SEQ) != "Y")
        {
            form.GetProperty(AdjBatchEntriesConstants.UNIT_COST_SEQ).IsSet = false;
            form.GetProperty(AdjBatchEntriesConstants.ECM_SEQ).IsSet = false;
            form.GetProperty(AdjBatchEntriesConstants.TOTAL_COST_SEQ).IsSet = false;
        }
    }
}
