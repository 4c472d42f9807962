/*
 * Validates an equipment rental record. The Equipment value must be present, at most 10
 * characters, and in the format the Sage data validator expects for the
 * EQM_MASTER__EQUIPMENT_RENTAL table. Optional fields are checked only when supplied: rental rates
 * must be zero or more, and each Rate_per value must be one of the enum values known for that
 * table and field.
 */
using FluentValidation;
using FluentValidation.Validators;
using Velrilin.Attachments.Sage300.SystemInterfaces.eq._1._Models;
using Velrilin.Attachments.Sage300.Validations;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.eq._1._Validators
{
    public class EquipmentRentalValidator : SageValidator<EquipmentRental>
    {
        public EquipmentRentalValidator(ISageDataValidator sageDataValidator)
            : base(sageDataValidator)
        {
            // An 11-character value fails MaximumLength(10); the format check runs through
            // ValidateEquipmentFormat below.
            RuleFor(e => e.Equipment)
                .NotEmpty()
                .MaximumLength(10)
                .Custom(ValidateEquipmentFormat);

            // These rules apply only when the nullable field has a value; NotEmpty then also
            // rejects the default value of the field's type.
            When(o => o.Rented.HasValue, () => RuleFor(e => e.Rented).NotEmpty());
            When(o => o.Rental_date.HasValue, () => RuleFor(e => e.Rental_date).NotEmpty());
            When(o => o.Return_date.HasValue, () => RuleFor(e => e.Return_date).NotNull());
            When(o => !string.IsNullOrWhiteSpace(o.Rental_company), () =>
                RuleFor(e => e.Rental_company).NotEmpty().WithMessage(_ => FieldDoesNotExist(nameof(EquipmentRental.Rental_company))));
            When(o => !string.IsNullOrWhiteSpace(o.Phone), () =>
                RuleFor(e => e.Phone).NotEmpty().WithMessage(_ => FieldDoesNotExist(nameof(EquipmentRental.Phone))));
            When(o => o.Rental_rate_1.HasValue, () =>
                RuleFor(e => e.Rental_rate_1).GreaterThanOrEqualTo(0));
            // A blank Rate_per value skips the lookup. Otherwise the value must be among the enum
            // values SageDataValidator reports for this field in the rental table, and a miss is
            // reported with the FieldDoesNotExist message for the field name.
            When(e => !string.IsNullOrWhiteSpace(e.Rate_per_1), () =>
                RuleFor(e => e.Rate_per_1).Must(ratePer1 =>
                        SageDataValidator.EnumValueExists(nameof(EquipmentRental.Rate_per_1), "EQM_MASTER__EQUIPMENT_RENTAL", ratePer1))
                    .WithMessage(_ => FieldDoesNotExist(nameof(EquipmentRental.Rate_per_1))));

            When(o => o.Rental_Rate_2.HasValue, () =>
                RuleFor(e => e.Rental_Rate_2).GreaterThanOrEqualTo(0));
            When(e => !string.IsNullOrWhiteSpace(e.Rate_per_2), () =>
                RuleFor(e => e.Rate_per_2).Must(ratePer2 =>
                        SageDataValidator.EnumValueExists(nameof(EquipmentRental.Rate_per_2), "EQM_MASTER__EQUIPMENT_RENTAL", ratePer2))
                    .WithMessage(_ => FieldDoesNotExist(nameof(EquipmentRental.Rate_per_2))));

            When(o => o.Rental_Rate_3.HasValue, () =>
                RuleFor(e => e.Rental_Rate_3).GreaterThanOrEqualTo(0));
            When(e => !string.IsNullOrWhiteSpace(e.Rate_per_3), () =>
                RuleFor(e => e.Rate_per_3).Must(ratePer3 =>
                        SageDataValidator.EnumValueExists(nameof(EquipmentRental.Rate_per_3), "EQM_MASTER__EQUIPMENT_RENTAL", ratePer3))
                    .WithMessage(_ => FieldDoesNotExist(nameof(EquipmentRental.Rate_per_3))));

            When(o => o.Rates_quoted_on.HasValue, () => RuleFor(e => e.Rates_quoted_on).NotNull());
        }

        /// <summary>
        /// SageDataValidator returns a message describing any format problem. A null, empty or
        /// whitespace message means the value is acceptable, and any other text becomes one
        /// validation failure on Equipment.
        /// </summary>
        private void ValidateEquipmentFormat(string value, CustomContext context)
        {
            var validationMessage = SageDataValidator.IsFormattedProperly(
                "EQM_MASTER__EQUIPMENT_RENTAL", nameof(EquipmentRental.Equipment), value);
            if (!string.IsNullOrWhiteSpace(validationMessage))
            {
                context.AddFailure(validationMessage);
            }
        }
    }
}
