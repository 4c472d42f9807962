/*
 * Validates one equipment cost entry by confirming through IEntityValidator that its equipment,
 * cost code and cost type exist in Sage 100, and that its amount is positive. Each rule stops at
 * its first failure, so the async equipment lookup is not reached when equipment is null.
 */
using FluentValidation;
using Velrilin.Attachments.Sage100.Validation;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.ap._2.invoices.@add;

public class InvoiceAddEquipmentCostActionValidator : AbstractValidator<equipment_cost>
{
    private readonly IEntityValidator _entityValidator;

    public InvoiceAddEquipmentCostActionValidator(IEntityValidator entityValidator)
    {
        _entityValidator = entityValidator;

        // WithMessage applies to the MustAsync just before it, so a null equipment gets the
        // default NotNull message.
        RuleFor(cost => cost.equipment)
            .Cascade(CascadeMode.Stop)
            .NotNull()
            .MustAsync(async (equipment, _) => await _entityValidator.EquipmentExistsInSage(equipment))
            .WithMessage("Provided Equipment does not exist in Sage 100");

        RuleFor(cost => cost.cost_code)
            .Cascade(CascadeMode.Stop)
            .NotNull()
            .MustAsync(async (code, _) => await _entityValidator.CostCodeExistsInSage(code))
            .WithMessage("Provided Cost Code does not exist in Sage 100");

        RuleFor(cost => cost.cost_type)        
            .Cascade(CascadeMode.Stop)
            .NotNull()
            .MustAsync(async (costType, _) => await _entityValidator.CostTypeExistsInSage(costType))
            .WithMessage("Provided Cost Type does not exist in Sage 100");

        // GreaterThan rejects negative amounts as well as zero, so -5 fails here.
        RuleFor(cost => cost.cost_amount)        
            .Cascade(CascadeMode.Stop)
            .NotNull()
            .GreaterThan(0m)
            .WithMessage("Equipment cost/cost_amount cannot be 0.");
    }
}
