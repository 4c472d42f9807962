/*
 * Checks a license or permit record tied to a piece of equipment. The equipment code is checked as
 * it is for equipment records, the license number is required, an optional issuer is
 * length-checked, and the fee may not be negative.
 */
using FluentValidation;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1._Models;
using Velrilin.Attachments.Sage300.Validations;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.eq._1._Validators
{
    public class LicensePermitValidator : SageValidator<LicensePermit>
    {
        public LicensePermitValidator(ISageDataValidator sageDataValidator) : base(sageDataValidator)
        {
            RuleFor(l => l.Equipment)
               .NotEmpty()
               .MaximumLength(10)
               .Custom(ValidateEquipmentFormat);

            RuleFor(l => l.License__Permit)
                .NotEmpty()
                .MaximumLength(20);

            // The guard uses IsNullOrEmpty, so a whitespace-only Issued_By is still held to the
            // 15-character limit.
            When(l => !string.IsNullOrEmpty(l.Issued_By), () =>
            {
                RuleFor(e => e.Issued_By).MaximumLength(15);
            });

            // A fee of zero passes, and only negative fees fail.
            RuleFor(l => l.Fee).GreaterThanOrEqualTo(0);
        }

        private void ValidateEquipmentFormat(string value, FluentValidation.Validators.CustomContext context)
        {
            var formatError = SageDataValidator.IsFormattedProperly("EQM_MASTER__EQUIPMENT", nameof(LicensePermit.Equipment), value);

            if (!string.IsNullOrWhiteSpace(formatError))
            {
                context.AddFailure(formatError);
            }
        }
    }
}
