/*
 * Checks that EstimateCostsValidator accepts an estimate of 50 over 6 EA units whose unit cost is
 * 50/6, a repeating decimal near 8.3333. If the check fails, the validator's errors are printed.
 */
using Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Models;
using Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Validation;
using Xunit;

namespace PriviNia.Tests.VistaAttachments
{
    public class VistaEstimateCostsTests
    {
        [Fact]
        public void An_estimate_of_50_over_6_units_at_the_derived_unit_cost_passes_the_cost_rules()
        {
            // The unit cost that the estimate handlers derive: EstCost / EstUnits.
            var model = new EstimateCostsValidationModel { EstCost = 50m, EstUnits = 6m, UnitCost = 50m / 6m, UM = "EA" };
            var result = new EstimateCostsValidator().Validate(model);
            Assert.True(result.IsValid, string.Join("; ", result.Errors));
        }
    }
}
