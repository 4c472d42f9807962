/*
 * Checks that a vendor misc compliance record's Misc_Compl_Type and Jurisdiction name values known
 * to the Sage data validator. Each rule runs only when its field is non-blank, so null, empty or
 * whitespace values pass untouched. A failing value reports its field name through
 * FieldDoesNotExist.
 */
using FluentValidation;
using Velrilin.Attachments.Sage300.SystemInterfaces.ap._1._Models;
using Velrilin.Attachments.Sage300.Validations;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.ap._1._Validators
{
    public class VendorMiscComplianceValidator : SageValidator<VendorMiscComplianceDto>
    {
        public VendorMiscComplianceValidator(ISageDataValidator sageDataValidator) : base(sageDataValidator) 
        {
            When(e => !string.IsNullOrWhiteSpace(e.Misc_Compl_Type), () =>
            {
                RuleFor(e => e.Misc_Compl_Type)
                    .Must(SageDataValidator.MiscComplTypeExists)
                    .WithMessage(_ => FieldDoesNotExist(nameof(_.Misc_Compl_Type)));
            });

            When(e => !string.IsNullOrWhiteSpace(e.Jurisdiction), () =>
            {
                RuleFor(e => e.Jurisdiction)
                    .Must(SageDataValidator.JurisdictionExists)
                    .WithMessage(_ => FieldDoesNotExist(nameof(_.Jurisdiction)));
            });
        }
    }
}
