/*
 * Checks an incoming equipment record against the Sage EQM_MASTER__EQUIPMENT table before it is
 * accepted. The constructor registers FluentValidation rules: length limits, a format check on the
 * equipment code, and lookups through the ISageDataValidator held by the SageValidator base to
 * confirm that referenced codes exist. Optional references are looked up only when they are
 * non-blank. The three misc codes are looked up only when they differ from the values stored for
 * that equipment.
 */
using System;
using FluentValidation;
using Velrilin.Attachments.Sage300.Validations;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1._Models;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.eq._1._Validators
{
    public class EquipmentValidator : SageValidator<EquipmentDto>
    {
        public EquipmentValidator(ISageDataValidator sageDataValidator) : base(sageDataValidator)
        {
            // The equipment code is required, limited to 10 characters, and then passed to the
            // table's own format check in ValidateEquipmentFormat.
            RuleFor(e => e.Equipment)
                .NotEmpty()
                .MaximumLength(10)
                .Custom(ValidateEquipmentFormat);

            RuleFor(e => e.Description)
                .NotEmpty()
                .MaximumLength(30);

            RuleFor(e => e.Serial_Number)
                .MaximumLength(20);

            RuleFor(e => e.Make)
                .MaximumLength(15);

            RuleFor(e => e.Model)
                .MaximumLength(15);

            RuleFor(e => e.Year_Built)
                .MaximumLength(4);

            // Each optional reference is guarded by IsNullOrWhiteSpace, so a blank or
            // whitespace-only value passes and causes no lookup.
            When(e => !string.IsNullOrWhiteSpace(e.Equipment_Type), () =>
            {
                RuleFor(e => e.Equipment_Type).Must(SageDataValidator.EquipmentTypeExists).WithMessage(e => FieldDoesNotExist(nameof(e.Equipment_Type)));
            });

            // Attached_to carries two conditions, each with its own message: the target equipment
            // must exist and must not be sold.
            When(e => !string.IsNullOrWhiteSpace(e.Attached_to), () =>
            {
                RuleFor(e => e.Attached_to)
                .Must(SageDataValidator.EquipmentExists)
                .WithMessage(e => FieldDoesNotExist(nameof(e.Attached_to)))
                .Must(SageDataValidator.IsEquipmentNotSold)
                .WithMessage("The Attached_to equipment must not have been sold");
            });

            When(e => !string.IsNullOrWhiteSpace(e.Revenue_Code), () =>
            {
                RuleFor(e => e.Revenue_Code).Must(SageDataValidator.RevenueCodeExists).WithMessage(e => FieldDoesNotExist(nameof(e.Revenue_Code)));
            });

            When(e => !string.IsNullOrWhiteSpace(e.Cost_Code), () =>
            {
                RuleFor(e => e.Cost_Code).Must(SageDataValidator.StandardJobCostCodeExists).WithMessage(e => FieldDoesNotExist(nameof(e.Cost_Code)));
            });

            When(e => !string.IsNullOrWhiteSpace(e.Category), () =>
            {
                RuleFor(e => e.Category).Must(SageDataValidator.StandardJobCostCategoryExists).WithMessage(e => FieldDoesNotExist(nameof(e.Category)));
            });

            When(e => !string.IsNullOrWhiteSpace(e.GL_Prefix), () =>
            {
                RuleFor(e => e.GL_Prefix).Must(SageDataValidator.GeneralLedgerPrefixExists).WithMessage(e => FieldDoesNotExist(nameof(e.GL_Prefix)));
            });

            // The list lookup runs only when CheckMiscCode1Modified reports a change. For example,
            // if EX100 already has Misc_Code_1 "A" and the record sends "A" again, the lookup is
            // skipped.
            When(e => !string.IsNullOrWhiteSpace(e.Misc_Code_1) && CheckMiscCode1Modified(e.Equipment, e.Misc_Code_1), () =>
            {
                RuleFor(e => e.Misc_Code_1).Must(miscCode1 => SageDataValidator.ListValueExists(nameof(EquipmentDto.Misc_Code_1), "EQM_MASTER__EQUIPMENT", miscCode1)).WithMessage(e => FieldDoesNotExist(nameof(e.Misc_Code_1)));
            });

            When(e => !string.IsNullOrWhiteSpace(e.Misc_Code_2) && CheckMiscCode2Modified(e.Equipment, e.Misc_Code_2), () =>
            {
                RuleFor(e => e.Misc_Code_2).Must(miscCode2 => SageDataValidator.ListValueExists(nameof(EquipmentDto.Misc_Code_2), "EQM_MASTER__EQUIPMENT", miscCode2)).WithMessage(e => FieldDoesNotExist(nameof(e.Misc_Code_2)));
            });

            When(e => !string.IsNullOrWhiteSpace(e.Misc_Code_3) && CheckMiscCode3Modified(e.Equipment, e.Misc_Code_3), () =>
            {
                RuleFor(e => e.Misc_Code_3).Must(miscCode3 => SageDataValidator.ListValueExists(nameof(EquipmentDto.Misc_Code_3), "EQM_MASTER__EQUIPMENT", miscCode3)).WithMessage(e => FieldDoesNotExist(nameof(e.Misc_Code_3)));
            });

            // Unlike the misc codes, Status is checked against the value list whenever it is
            // non-blank, even if it is unchanged.
            When(e => !string.IsNullOrWhiteSpace(e.Status), () =>
            {
                RuleFor(e => e.Status).Must(status => SageDataValidator.ListValueExists(nameof(EquipmentDto.Status), "EQM_MASTER__EQUIPMENT", status)).WithMessage(e => FieldDoesNotExist(nameof(e.Status)));
            });
        }

        /// <summary>
        /// Builds a filter on equipment and field value and negates CheckIfExists. True therefore
        /// means that no stored row matches this pair, which covers both a changed value and
        /// equipment that is not yet stored.
        /// </summary>
        private bool CheckIfModified(string equipment, string fieldName, string fieldValue)
        {
            return !SageDataValidator.CheckIfExists("EQM_MASTER__EQUIPMENT", $" Equipment = '{EscapeSqlLiteral(equipment)}' AND {fieldName} = '{EscapeSqlLiteral(fieldValue)}' ");
        }

        /// <summary>
        /// Doubles each single quote so that the value stays inside its quoted literal, for example
        /// O'Neil becomes O''Neil. A null input stays null.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value?.Replace("'", "''");
        }

        private bool CheckMiscCode1Modified(string equipment, string miscCode1)
        {
            return CheckIfModified(equipment, nameof(EquipmentDto.Misc_Code_1), miscCode1);
        }
        private bool CheckMiscCode2Modified(string equipment, string miscCode2)
        {
            return CheckIfModified(equipment, nameof(EquipmentDto.Misc_Code_2), miscCode2);
        }
        private bool CheckMiscCode3Modified(string equipment, string miscCode3)
        {
            return CheckIfModified(equipment, nameof(EquipmentDto.Misc_Code_3), miscCode3);
        }

        /// <summary>
        /// IsFormattedProperly returns error text, and a null or whitespace result means the value
        /// is acceptable.
        /// </summary>
        private void ValidateEquipmentFormat(string value, FluentValidation.Validators.CustomContext context)
        {
            var formatError = SageDataValidator.IsFormattedProperly("EQM_MASTER__EQUIPMENT", nameof(EquipmentDto.Equipment), value);

            // Only non-blank text is reported, and that text becomes the failure message.
            if (!string.IsNullOrWhiteSpace(formatError))
            {
                context.AddFailure(formatError);
            }
        }
    }
}
