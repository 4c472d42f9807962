/*
 * Form helpers for transfer batch entries that address properties by numeric id. Total cost is
 * quantity times unit cost, scaled by the cost unit. Unless cost override is Y, the cost
 * properties are marked unset, so the recalculation check then depends on quantity alone.
 */
using Velrilin.Attachments.Vista.FormTooling;
using System;
using System.Linq;

namespace Velrilin.Attachments.Vista._in.v2.transfer_bat_entries
{
    public static class TransferBatchEntriesFormExtensions
    {
        private const int PROP_QUANTITY = 30;
        private const int PROP_UNIT_COST = 35;
        private const int PROP_UNIT_COST_UM = 36;
        private const int PROP_TOTAL_COST = 40;
        private const int PROP_COST_OVERRIDE = 80;
        private const string COST_OVERRIDE_YES = "Y";

        public static string CalcTotalCost(this IForm form)
        {
            // Both values are parsed with decimal.Parse from their string form, so a null or
            // non-numeric value throws.
            var qty = decimal.Parse(form.GetProperty(PROP_QUANTITY).Value.ToString());
            var unitCost = decimal.Parse(form.GetProperty(PROP_UNIT_COST).Value.ToString());
            // E uses the product as is, C divides it by 100 and M divides it by 1000. Each result
            // is rounded to 4 places and then to 2, away from zero. Example: quantity 250 and unit
            // cost 1.23 with C give 307.5 / 100 = 3.075, which rounds to 3.08.
            switch (form.GetProperty(PROP_UNIT_COST_UM).Value.ToString())
            {
                case "E":
                    return Math.Round(Math.Round((qty * unitCost), 4, MidpointRounding.AwayFromZero), 2, MidpointRounding.AwayFromZero).ToString("F2");
                case "C":
                    return Math.Round(Math.Round((qty * unitCost) / 100, 4, MidpointRounding.AwayFromZero), 2, MidpointRounding.AwayFromZero).ToString("F2");
                case "M":
                    return Math.Round(Math.Round((qty * unitCost) / 1000, 4, MidpointRounding.AwayFromZero), 2, MidpointRounding.AwayFromZero).ToString("F2");
            }

            // Any other unit returns "0", without the two decimals the other cases produce.
            return "0";
        }

        public static void ApplyCostOverrideConfig(this Form form)
        {
	        var costOverride = form.PropValue<string>(PROP_COST_OVERRIDE);
	        // The comparison is exact and case-sensitive, so only Y leaves the cost properties
	        // marked as set.
	        var isCostOverrideEnabled = costOverride == COST_OVERRIDE_YES;

	        if (isCostOverrideEnabled)
		        return;

	        form.GetProperty(PROP_UNIT_COST).IsSet = false;
	        form.GetProperty(PROP_UNIT_COST_UM).IsSet = false;
	        form.GetProperty(PROP_TOTAL_COST).IsSet = false;
        }

        public static bool ShouldRecalculateTotalCost(this IForm form)
        {
	        var isTotalCostOverrideSentInRequest = form.GetProperty(PROP_TOTAL_COST).IsSet;

	        //we will say that the total cost should be overriden from the value set when the request was received (won't have been calculated yet)
	        //if total cost was not set in the request itself and either unit cost or quantity were
	        return (!isTotalCostOverrideSentInRequest &&
	        (form.GetProperty(PROP_QUANTITY).IsSet || form.GetProperty(PROP_UNIT_COST).IsSet));
        }
    }
}
