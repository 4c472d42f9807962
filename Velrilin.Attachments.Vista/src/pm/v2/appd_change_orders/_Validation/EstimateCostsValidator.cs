/*
 * Checks that an estimate's cost figures agree using FluentValidation rules, each guarded by When
 * so it runs only when its inputs apply. Derived values must match exactly as decimals. A lump-sum
 * unit or pricing method forbids units, and cost types without hour tracking forbid hours.
 */
using FluentValidation;
using Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Models;
namespace Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Validation
{
    public class EstimateCostsValidator : AbstractValidator<EstimateCostsValidationModel>
    {
        public EstimateCostsValidator ()
        {
            // Equality is exact in decimal. EstCost 100 over EstUnits 4 needs UnitCost 25, while
            // over 3 it needs the full 28-digit quotient, so a rounded 33.33 fails.
            When(e => e.EstCost > 0m && e.EstUnits > 0m, () => {
                RuleFor(e => e.UnitCost).Equal(e => e.EstCost / e.EstUnits)
                    .WithMessage(e => $"UnitCost must be equals EstCost / EstUnits. ({e.EstCost} / {e.EstUnits} = {e.EstCost / e.EstUnits}, but got {e.UnitCost})");
            });

            // The comparison is case-sensitive, so "ls" does not trigger these zero checks.
            When(e => e.UM == "LS", () => {
                RuleFor(e => e.UnitCost).Equal(0m).WithMessage($"UM must be different than 'LS' to populate UnitCost.");
                RuleFor(e => e.EstUnits).Equal(0m).WithMessage($"UM must be different than 'LS' to populate EstUnits.");
            });

            // A row that is both LS and L gets two errors for each nonzero field.
            When(e => e.PricingMethod == "L", () => {
                RuleFor(e => e.UnitCost).Equal(0m).WithMessage($"PricingMethod must be different than 'LumpSum' to populate UnitCost.");
                RuleFor(e => e.EstUnits).Equal(0m).WithMessage($"PricingMethod must be different than 'LumpSum' to populate EstUnits.");
            });

            // Without hour tracking, any nonzero HourCost or EstHours fails, including negative
            // values.
            When(e => !e.TrackHours, () => {
                RuleFor(e => e.HourCost).Equal(0m).WithMessage($"CostType must be setup for Tracking Hours to populate HourCost.");
                RuleFor(e => e.EstHours).Equal(0m).WithMessage($"CostType must be setup for Tracking Hours to populate EstHours.");
            });

            // The check divides rather than multiplies, so UnitCost 2.5 with EstUnits 4 accepts
            // EstCost 10. The message shows the product.
            When(e => e.UnitCost > 0m && e.EstUnits > 0m, () => {
                RuleFor(e => e.EstCost).Must((e, estCost) => estCost / e.EstUnits == e.UnitCost)
                    .WithMessage(e => $"EstCost must be equals to UnitCost * EstUnits. ({e.UnitCost} * {e.EstUnits} = {e.UnitCost * e.EstUnits}, but got {e.EstCost})");
            });

            // With HourCost 50 and EstHours 8, EstCost must be 400. When the unit pair is also
            // positive, both rules must hold at once.
            When(e => e.HourCost > 0m && e.EstHours > 0m, () => {
                RuleFor(e => e.EstCost).Equal(e => e.HourCost * e.EstHours)
                    .WithMessage(e => $"EstCost must be equals to HourCost * EstHours. ({e.HourCost} * {e.EstHours} = {e.HourCost * e.EstHours}, but got {e.EstCost})");
            });

            // This applies only to hour-tracking cost types. EstHours 10 over EstUnits 4 requires
            // UnitHours 2.5.
            When(e => e.EstUnits > 0m && e.EstHours > 0m && e.TrackHours, () => {
                RuleFor(e => e.UnitHours).Equal(e => e.EstHours / e.EstUnits)
                    .WithMessage(e => $"UnitHours must be equals to EstHours / EstUnits. ({e.EstHours} / {e.EstUnits} = {e.EstHours / e.EstUnits}, but got {e.UnitHours})");
            });
        }
    }
}
