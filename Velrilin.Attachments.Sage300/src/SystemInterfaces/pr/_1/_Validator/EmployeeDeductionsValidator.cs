/*
 * Validates an EmployeeDeduction with FluentValidation rules registered in the constructor. It
 * mixes local checks (required keys, non-negative Limit, Formulas-specific fields) with lookups
 * through the injected ISageDataValidator, which the base class holds as SageDataValidator.
 */
using System;
using Velrilin.Attachments.Sage300.Validations;
using FluentValidation;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Validator
{
    public class EmployeeDeductionsValidator : SageValidator<EmployeeDeduction>
    {
        public EmployeeDeductionsValidator(ISageDataValidator sageDataValidator) : base(sageDataValidator)
        {
            RuleFor(e => e.Employee).NotEmpty();
            RuleFor(e => e.Deduction_ID).NotEmpty();
            // This existence rule is separate from the NotEmpty rule above, so EmployeeExists is
            // still called when Employee is empty.
            RuleFor(e => e.Employee).Must(e => SageDataValidator.EmployeeExists(e)).WithMessage("The specified Employee does not exist");
            RuleFor(e => e.Deduction_ID).Must(e => SageDataValidator.DeductionExists(e)).WithMessage("The specified Deduction_ID does not exist");
            RuleFor(e => e.Limit).GreaterThanOrEqualTo(0);

            // string.Equals compares ordinally and case-sensitively, so "formulas" skips these two
            // rules but still reaches the Calc_Method enum lookup below.
            When(e => string.Equals(e.Calc_Method, "Formulas"), () =>
            {
                RuleFor(e => e.Amount).Empty().WithMessage("'Formulas' Calc Method does not allow Amount");
                RuleFor(e => e.Formula).NotEmpty().WithMessage("'Formulas' Calc Method requires a Formula ID");
            });

            // Enum fields are looked up only when set, so a null or empty Calc_Method, Frequency
            // or Period passes; each lookup passes the field name with
            // PRM_MASTER__EMPLOYEE_DEDUCT.
            When(e => !string.IsNullOrEmpty(e.Calc_Method), () =>
            {
                RuleFor(e => e.Calc_Method).Must(value => SageDataValidator.EnumValueExists("Calc_Method", "PRM_MASTER__EMPLOYEE_DEDUCT", value)).WithMessage("The specified Calc_Method does not exist");
            });

            When(e => !string.IsNullOrEmpty(e.Frequency), () =>
            {
                RuleFor(e => e.Frequency).Must(value => SageDataValidator.EnumValueExists("Frequency", "PRM_MASTER__EMPLOYEE_DEDUCT", value)).WithMessage("The specified Frequency does not exist");
            });

            When(e => !string.IsNullOrEmpty(e.Period), () =>
            {
                RuleFor(e => e.Period).Must(value => SageDataValidator.EnumValueExists("Period", "PRM_MASTER__EMPLOYEE_DEDUCT", value)).WithMessage("The specified Period does not exist");
            });
        }
    }
}
