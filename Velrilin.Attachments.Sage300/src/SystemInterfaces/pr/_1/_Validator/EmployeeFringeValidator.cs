/*
 * Validates an EmployeeFringe with the same rule pattern as deductions: required Employee and
 * Fringe_ID, lookups through the injected ISageDataValidator, a non-negative Limit, and
 * Formulas-specific Amount and Formula rules. Calc_Method, Frequency and Period are checked as
 * enum values against PRM_MASTER__EMPLOYEE_FRINGE only when they are non-empty. The record must
 * also leave every accumulated fringe and basis total empty.
 */
using System;
using Velrilin.Attachments.Sage300.Validations;
using FluentValidation;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Validator
{
    public class EmployeeFringeValidator : SageValidator<EmployeeFringe>
    {
        public EmployeeFringeValidator(ISageDataValidator sageDataValidator) : base(sageDataValidator)
        {
            RuleFor(e => e.Employee).NotEmpty();
            RuleFor(e => e.Fringe_ID).NotEmpty();
            RuleFor(e => e.Employee).Must(e=>SageDataValidator.EmployeeExists(e)).WithMessage("The specified Employee does not exist");
            // Like the Employee lookup, this rule is independent of the NotEmpty rule above, so
            // FringeExists is called even for an empty Fringe_ID.
            RuleFor(e => e.Fringe_ID).Must(e=> SageDataValidator.FringeExists(e)).WithMessage("The specified Fringe_ID does not exist");
            RuleFor(e => e.Limit).GreaterThanOrEqualTo(0);

            // Only the exact, case-sensitive value "Formulas" applies these rules. With it, a
            // record must supply a Formula and leave Amount empty, so any non-default Amount
            // fails.
            When(e => string.Equals(e.Calc_Method, "Formulas"), () =>
            {
                RuleFor(e => e.Amount).Empty().WithMessage("'Formulas' Calc Method does not allow Amount");
                RuleFor(e => e.Formula).NotEmpty().WithMessage("'Formulas' Calc Method requires a Formula ID");
            });

            // A null or empty Calc_Method skips this lookup entirely. No rule makes Calc_Method
            // required.
            When(e => !string.IsNullOrEmpty(e.Calc_Method), () =>
            {
                RuleFor(e => e.Calc_Method).Must(value => SageDataValidator.EnumValueExists("Calc_Method", "PRM_MASTER__EMPLOYEE_FRINGE", value)).WithMessage("The specified Calc_Method does not exist");
            });

            When(e => !string.IsNullOrEmpty(e.Frequency), () =>
            {
                RuleFor(e => e.Frequency).Must(value => SageDataValidator.EnumValueExists("Frequency", "PRM_MASTER__EMPLOYEE_FRINGE", value)).WithMessage("The specified Frequency does not exist");
            });

            When(e => !string.IsNullOrEmpty(e.Period), () =>
            {
                RuleFor(e => e.Period).Must(value => sageDataValidator.EnumValueExists("Period", "PRM_MASTER__EMPLOYEE_FRINGE", value)).WithMessage("The specified Period does not exist");
            });

            // These twelve period totals (prior year, YTD, prior quarter, QTD, prior month and
            // VELTEVEX, for both fringe and basis) must be empty on input. In FluentValidation,
            // Empty passes only null, default, or blank values, so a single non-zero total fails
            // the record.
            RuleFor(e => e.Prior_Year_Fringe).Empty();
            RuleFor(e => e.YTD_Fringe).Empty();
            RuleFor(e => e.Prior_Qtr_Fringe).Empty();
            RuleFor(e => e.QTD_Fringe).Empty();
            RuleFor(e => e.Prior_Month_Fringe).Empty();
            RuleFor(e => e.VELTEVEX_Fringe).Empty();
            RuleFor(e => e.Prior_Year_Basis).Empty();
            RuleFor(e => e.YTD_Basis).Empty();
            RuleFor(e => e.Prior_Qtr_Basis).Empty();
            RuleFor(e => e.QTD_Basis).Empty();
            RuleFor(e => e.Prior_Month_Basis).Empty();
            RuleFor(e => e.VELTEVEX_Basis).Empty();
        }        
    }
}
