/*
 * Checks an employee tax record: the employee and tax ID must be given and must exist according to
 * the Sage data lookup, and the adjustment method decides which adjustment fields are required or
 * forbidden. The constructor registers every rule, and the base validator's SageDataValidator
 * supplies the existence and enum checks.
 */
using FluentValidation;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Models;
using System;
using System.Linq;
using Velrilin.Attachments.Sage300.Validations;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pr._1._Validator
{
    public class EmployeeTaxValidator : SageValidator<EmployeeTax>
    {
        /// <summary>
        /// These arrays are matched case-sensitively against Adj_Method, so a method in neither
        /// array and not "Formula" gets no amount rule.
        /// </summary>
        private readonly string[] _flatAdjMethods = new[] { "Addon", "Replace" };
        private readonly string[] _percentAdjMethods = new[] { "Addon percent", "Replace percent" };

        public EmployeeTaxValidator(ISageDataValidator sageDataValidator) : base(sageDataValidator)
        {
            RuleFor(e => e.Employee).NotEmpty();
            RuleFor(e => e.Tax_ID).NotEmpty();
            RuleFor(e => e.Employee).Must(e => SageDataValidator.EmployeeExists(e)).WithMessage("The specified Employee does not exist");
            RuleFor(e => e.Tax_ID).Must(e => SageDataValidator.TaxIdExists(e)).WithMessage("The specified Tax_ID does not exist");
            // A blank Adj_Method skips the enum lookup, and because it matches no list below, it
            // adds no amount rules.
            When(e => !String.IsNullOrWhiteSpace(e.Adj_Method), () =>
            {
                RuleFor(e => e.Adj_Method).Must(adjMethod => SageDataValidator.EnumValueExists("Adj_Method", "PRM_MASTER__EMPLOYEE_TAX", adjMethod))
                    .WithMessage("The specified Adj_Method does not exist");
            });

            When(e => _flatAdjMethods.Contains(e.Adj_Method), () =>
            {
                // The flat and percent branches only require Adj_Amount to be present, and their
                // messages name the expected kind of value. Its size is not checked.
                RuleFor(e => e.Adj_Amount).NotNull().WithMessage("'Adj Amount' should be a flat amount");
            });
            When(e => _percentAdjMethods.Contains(e.Adj_Method), () =>
            {
                RuleFor(e => e.Adj_Amount).NotNull().WithMessage("'Adj Amount' should be a percentage value");
            });

            // This is an exact, case-sensitive match, so "formula" gets no rule. Empty means
            // Adj_Amount must be null or its type's default.
            When(e => String.Equals(e.Adj_Method, "Formula"), () =>
            {
                RuleFor(e => e.Adj_Amount).Empty().WithMessage("'Formulas' Calc Method does not allow Adj Amount");
                RuleFor(e => e.Adj_Formula).NotEmpty().WithMessage("'Formulas' Calc Method requires a Formula ID");
            });

        }
    }
}
