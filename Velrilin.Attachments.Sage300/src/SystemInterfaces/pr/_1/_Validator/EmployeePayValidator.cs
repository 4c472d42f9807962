/*
 * Checks an employee pay record before it is accepted, using FluentValidation rules declared in
 * the constructor plus existence and enumeration lookups delegated to the injected data validator.
 * Required keys are tested first, then Calc_Method, Frequency and Period are matched against the
 * employee pay enumerations, and pay-type-specific constraints restrict Formula, Amount and Limit.
 * The remaining fields, such as the prior and to-date totals, Fund_ID and Row_ID, must all be left
 * empty.
 */
using FluentValidation;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models;
using Velrilin.Attachments.Sage300.Validations;
using System.Collections.Generic;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Validator
{
    public class EmployeePayValidator :SageValidator<EmployeePay>
    {
        /// <summary>
        /// Pay types allowed to carry a non-zero Limit; any other Pay_Type, including null, falls
        /// into the restriction near the end of the constructor.
        /// </summary>
        private readonly HashSet<string> _payTypeForLimitPeriod = new() { "Check", "Other", "Reimbursement", "Cash fringe", "Accrual"} ;

        public EmployeePayValidator(ISageDataValidator sageDataValidator) : base(sageDataValidator)
        {


            RuleFor(e => e.Employee).NotEmpty();

            RuleFor(e => e.Pay_ID).NotEmpty();

            RuleFor(e => e.Pay_Type).NotEmpty();

            // This has no When guard, so an empty Employee is still passed to EmployeeExists
            // alongside the NotEmpty failure; the same applies to Pay_ID below.
            RuleFor(e => e.Employee).Must(e => SageDataValidator.EmployeeExists(e)).WithMessage("The specified Employee does not exist");

            RuleFor(e => e.Pay_ID).Must(p => SageDataValidator.PayIdExists(p)).WithMessage("The specified Pay_ID does not exist");

            RuleFor(e => e.Limit).GreaterThanOrEqualTo(0);

            // The comparison is ordinal and case-sensitive, so "formulas" does not trigger the
            // Amount and Formula rules.
            When(e => e.Calc_Method != null && e.Calc_Method.Equals("Formulas"), () =>
            {
                RuleFor(e => e.Amount).Empty().WithMessage("'Formulas' Calc Method does not allow Amount");
                RuleFor(e => e.Formula).NotEmpty().WithMessage("'Formulas' Calc Method requires a Formula ID");
            });

            When(e => !string.IsNullOrEmpty(e.Calc_Method), () =>
            {
                // Built once when the constructor runs and captured by the lambda below; unlike
                // the Limit set, it includes "Default" and excludes "Cash fringe".
                var payTypes = new HashSet<string> { "Default", "Check", "Other", "Reimbursement", "Accrual" };

                // A Calc_Method on any unlisted pay type, for example "Cash fringe", skips the
                // enumeration check entirely.
                When(e => payTypes.Contains(e.Pay_Type), () => 
                {
                    RuleFor(e => e.Calc_Method).Must(value => SageDataValidator.EnumValueExists("Calc_Method", "PRM_MASTER__EMPLOYEE_PAY", value)).WithMessage($"The specified Calc_Method does not exist");
                });
            });

            When(e => !string.IsNullOrEmpty(e.Frequency), () =>
            {
                RuleFor(e => e.Frequency).Must(value => SageDataValidator.EnumValueExists("Frequency", "PRM_MASTER__EMPLOYEE_PAY", value)).WithMessage("The specified Frequency does not exist");
            });

            When(e => !string.IsNullOrEmpty(e.Period), () =>
            {
                RuleFor(e => e.Period).Must(value => sageDataValidator.EnumValueExists("Period", "PRM_MASTER__EMPLOYEE_PAY", value)).WithMessage("The specified Period does not exist");
            });

            When(e => !_payTypeForLimitPeriod.Contains(e.Pay_Type), () =>
            {
                RuleFor(e => e.Period).Equal("Check").WithMessage("Period is available only for the following pay types: Other, Reimbursement, Cash fringe, and Accrual.");
                // Null and zero both pass, so a "Default" pay with Limit 5 fails, while "Cash
                // fringe" with Limit 5 passes.
                RuleFor(e => e.Limit).Must(d => !d.HasValue || (d.HasValue && d.GetValueOrDefault() == 0)).WithMessage("Limit column is available only for the following pay types: Other, Reimbursement, Cash fringe, and Accrual.");
            });

            // FluentValidation's Empty accepts null, blank strings and the type's default value,
            // so a numeric zero also passes these rules.
            RuleFor(e => e.Prior_Year_Units).Empty();
            RuleFor(e => e.YTD_Units).Empty();
            RuleFor(e => e.Prior_Year_Pay).Empty();
            RuleFor(e => e.YTD_Pay).Empty();
            RuleFor(e => e.Prior_Qtr_Units).Empty();
            RuleFor(e => e.QTD_Units).Empty();
            RuleFor(e => e.Prior_Qtr_Pay).Empty();
            RuleFor(e => e.QTD_Pay).Empty();
            RuleFor(e => e.Prior_Month_Units).Empty();
            RuleFor(e => e.VELTEVEX_Units).Empty();
            RuleFor(e => e.Prior_Month_Pay).Empty();
            RuleFor(e => e.VELTEVEX_Pay).Empty();
            RuleFor(e => e.Fund_ID).Empty();
            RuleFor(e => e.Fund_Member_ID).Empty();
            RuleFor(e => e.Row_ID).Empty();
        }
    }
}
