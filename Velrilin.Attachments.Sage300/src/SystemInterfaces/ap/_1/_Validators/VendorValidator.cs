/*
 * Validates a VendorModel: Vendor must be present, and each listed optional field must match an
 * allowed value when it is not null. Most fields are matched against fixed string lists held in
 * the fields below, while Type is checked through ISageDataValidator instead. The rules are
 * independent, so one model can fail several at once, each with its own message.
 */
using System.Collections.Generic;
using System.Linq;
using FluentValidation;
using Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.vendors;
using Velrilin.Attachments.Sage300.Validations;
namespace Velrilin.Attachments.Sage300.SystemInterfaces.ap._1._Validators
{
    public class VendorValidator : SageValidator<VendorModel>
    {
        /// <summary>
        /// Matching uses Contains with default string equality, so it is exact and case-sensitive:
        /// "Rents" passes, but "rents" or "Rents " fails.
        /// </summary>
        private readonly IEnumerable<string> _formTypes = new[] { "Non-employee comp", "Rents", "Interest", "Dividends" };
        private readonly IEnumerable<string> _pmtDaysTypes = new[] { "Number of days", "Day of month", "Day of next month" };
        private readonly IEnumerable<string> _prefilledTaxAmountList = new[] { "Actual tax", "Tax liability" };
        private readonly IEnumerable<string> _checkStubDetail = new[] { "List all invoices", "Summarize", "Conditional" };
        private readonly IEnumerable<string> _accountTypes = new[] { "Checking", "Savings" };
        private readonly IEnumerable<string> _recipientTypes = new[] { "Corporation", "Partnership", "Individual" };

        public VendorValidator(ISageDataValidator sageDataValidator) : base(sageDataValidator) 
        {
            // NotEmpty rejects null, empty and whitespace-only Vendor values.
            RuleFor(v => v.Vendor).NotEmpty();

            // Only null skips these checks; an empty or whitespace string still runs the rule and
            // fails, since no list holds it.
            When(v => v.Form_Type_1099 != null, () =>
            {
                RuleFor(v => v.Form_Type_1099)
                    .Must(value => _formTypes.Contains(value))
                    .WithMessage("The specified Form_Type_1099 does not exist");
            });

            // Type has no fixed list; it is checked against the sageDataValidator passed to this
            // constructor.
            When(v => v.Type != null, () =>
            {
                RuleFor(v => v.Type)
                    .Must(value => sageDataValidator.VendorTypeExists(value))
                    .WithMessage("The specified Type does not exist");
            });

            When(v => v.Pmt_Days_Type != null, () =>
            {
                RuleFor(v => v.Pmt_Days_Type)
                    .Must(value => _pmtDaysTypes.Contains(value))
                    .WithMessage("The specified Pmt_Days_Type does not exist");
            });

            When(v => v.Prefilled_Tax_Amount != null, () =>
            {
                RuleFor(v => v.Prefilled_Tax_Amount)
                    .Must(value => _prefilledTaxAmountList.Contains(value))
                    .WithMessage("The specified Prefilled_Tax_Amount does not exist");
            });

            When(v => v.Check_Stub_Detail != null, () =>
            {
                RuleFor(v => v.Check_Stub_Detail)
                    .Must(value => _checkStubDetail.Contains(value))
                    .WithMessage("The specified Check_Stub_Detail does not exist");
            });

            When(v => v.Account_Type != null, () =>
            {
                RuleFor(v => v.Account_Type)
                    .Must(value => _accountTypes.Contains(value))
                    .WithMessage("The specified Account_Type does not exist");
            });

            // Recipient_Type accepts only Corporation, Partnership or Individual, spelled exactly
            // as listed.
            When(v => v.Recipient_Type != null, () =>
            {
                RuleFor(v => v.Recipient_Type)
                    .Must(value => _recipientTypes.Contains(value))
                    .WithMessage("The specified Recipient_Type does not exist");
            });
        }
    }
}
