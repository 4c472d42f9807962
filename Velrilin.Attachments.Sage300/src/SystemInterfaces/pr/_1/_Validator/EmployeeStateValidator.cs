/*
 * Validates an employee's state tax record by requiring Employee and Work_State, confirming both
 * exist through the injected data validator, and enforcing filing-status and spouse SSN rules.
 * Each conditional pair of rules is complementary, so exactly one branch applies to any record.
 */
using FluentValidation;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models;
using Velrilin.Attachments.Sage300.Validations;
using System;
using System.Collections.Generic;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Validator
{
    public class EmployeeStateValidator : SageValidator<EmployeeState>
    {
        private readonly HashSet<string> _filings = new() { "S3", "S", "M"};
        /// <summary>
        /// Placeholder SSN values accepted as equivalent to blank outside PR.
        /// </summary>
        private readonly HashSet<string> _blankSsn = new() { "XXX-XX-0000", "000-00-0000" };

        public EmployeeStateValidator(ISageDataValidator sageDataValidator) : base(sageDataValidator)
        {
            RuleFor(e => e.Employee).NotEmpty();
            RuleFor(e => e.Work_State).NotEmpty();
            // Guarded so that a blank Work_State produces only the NotEmpty failure and is never
            // passed to TaxStateExists; the Employee guard below works the same way.
            When(e => !string.IsNullOrWhiteSpace(e.Work_State), () =>
            {
                RuleFor(e => e.Work_State).Must(SageDataValidator.TaxStateExists).WithMessage("The specified Work_State does not exist");
            });
            When(e => !string.IsNullOrWhiteSpace(e.Employee), () =>
            {
                RuleFor(e => e.Employee).Must(SageDataValidator.EmployeeExists).WithMessage("The specified Employee does not exist");
            });
            // GetValueOrDefault turns a null flag into false, so a missing flag makes
            // Filing_Status required.
            When(e => e.Use_Fed_Status__Exemp.GetValueOrDefault(), () =>
            {
                RuleFor(e => e.Filing_Status).Empty();
            });
            When(e => !e.Use_Fed_Status__Exemp.GetValueOrDefault(), () =>
            {
                // Contains is case-sensitive, so "s" fails while "S" passes; an empty value fails
                // both NotEmpty and the set check.
                RuleFor(e => e.Filing_Status).NotEmpty().Must(e => _filings.Contains(e)).WithMessage("The specified Filing_Status does not exist");
            });
            // Case-insensitive, so "pr" and "Pr" also require a spouse SSN.
            When(e => string.Equals(e.Work_State, "PR", StringComparison.InvariantCultureIgnoreCase), () =>
            {
                RuleFor(e => e.Spouses_Soc_Sec_Num).NotEmpty();
            });
            When(e => !string.Equals(e.Work_State, "PR", StringComparison.InvariantCultureIgnoreCase), () =>
            {
                RuleFor(e => e.Spouses_Soc_Sec_Num).Must(v => string.IsNullOrWhiteSpace(v) || _blankSsn.Contains(v)).WithMessage("Spouses_Soc_Sec_Num must be empty");
            });
        }
    }
}
