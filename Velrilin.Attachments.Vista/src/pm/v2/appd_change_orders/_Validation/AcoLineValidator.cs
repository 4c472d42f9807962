/*
 * Validates a change-order line with FluentValidation. A contract item is always required, and
 * internal lines (IntExt "I") must have a zero approved amount. External lines not priced lump sum
 * must have ApprovedAmt equal to Units times UnitPrice. Lump-sum lines (UM "LS") must have zero
 * units and unit price, whatever IntExt is.
 */
using FluentValidation;
using Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Models;

namespace Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Validation
{
    public class AcoLineValidator : AbstractValidator<AcoLineValidationModel>
    {
        public AcoLineValidator()
        {
            RuleFor(x => x.ContractItem)
                .NotNull()
            .WithMessage("ContractItem is Required");

            // The string match is exact and case-sensitive, so lowercase or other IntExt values
            // get no amount rule.
            When(x => x.IntExt == "I", () =>
            {
                RuleFor(o => o.ApprovedAmt)
                    .Equal(0)
                    .WithMessage("When ACO IntExt=='I', ApprovedAmt must be 0");
            });

            When(x => x.IntExt == "E", () =>
            {
                // For example, Units 10 and UnitPrice 2.5 require ApprovedAmt 25. An external LS
                // line skips this check, so its amount is not checked.
                When(x => x.UM != "LS", () =>
                {
                    RuleFor(o => o.ApprovedAmt)
                        .Equal(x => x.Units * x.UnitPrice)
                        .WithMessage("When ACO IntExt=='E', ApprovedAmt must be equal Units * UnitPrice");
                });
            });

            When(x => x.UM == "LS", () =>
            {
                RuleFor(o => o.Units)
                    .Equal(0)
                    .WithMessage("When UM == 'LS', Units must be 0");

                RuleFor(o => o.UnitPrice)
                    .Equal(0)
                    .WithMessage("When UM == 'LS', UnitPrice must be 0");
            });            
        }
    }
}
