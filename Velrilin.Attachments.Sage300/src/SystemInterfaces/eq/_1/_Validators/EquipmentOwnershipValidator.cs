/*
 * Validates an equipment ownership record with FluentValidation rules registered in the
 * constructor. The Equipment value is required. Each optional numeric field is checked only when
 * it holds a value, which must then be zero or more.
 */
using FluentValidation;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1._Models;
using Velrilin.Attachments.Sage300.Validations;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.eq._1._Validators
{
    public class EquipmentOwnershipValidator : SageValidator<EquipmentOwnership>
    {
        public EquipmentOwnershipValidator(ISageDataValidator sageDataValidator)
            : base(sageDataValidator)
        {
            RuleFor(e => e.Equipment).NotEmpty();

            // A null field skips its rule entirely, so an unset Price passes. A value of 0 passes,
            // while -0.01 fails GreaterThanOrEqualTo(0). The same pattern repeats for each field
            // below.
            When(o => o.Price.HasValue, () => RuleFor(e => e.Price).GreaterThanOrEqualTo(0));
            When(o => o.Appraisal_1.HasValue, () => RuleFor(e => e.Appraisal_1).GreaterThanOrEqualTo(0));
            When(o => o.Appraisal_2.HasValue, () => RuleFor(e => e.Appraisal_2).GreaterThanOrEqualTo(0));
            When(o => o.Selling_price.HasValue, () => RuleFor(e => e.Selling_price).GreaterThanOrEqualTo(0));
            When(o => o.Amount_financed.HasValue, () => RuleFor(e => e.Amount_financed).GreaterThanOrEqualTo(0));
            When(o => o.Rate.HasValue, () => RuleFor(e => e.Rate).GreaterThanOrEqualTo(0));
            When(o => o.Term.HasValue, () => RuleFor(e => e.Term).GreaterThanOrEqualTo(0));
            When(o => o.Payment.HasValue, () => RuleFor(e => e.Payment).GreaterThanOrEqualTo(0));
            When(o => o.Buyout_price.HasValue, () => RuleFor(e => e.Buyout_price).GreaterThanOrEqualTo(0));
        }
    }
}
