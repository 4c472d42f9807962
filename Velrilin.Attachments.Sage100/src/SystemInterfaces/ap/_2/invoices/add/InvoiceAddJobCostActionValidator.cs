/*
 * Validates one job cost entry against Sage 100. The job, cost code and cost type must exist, the
 * amount must be nonzero, and an optional phase must exist under the entry's job. All lookups go
 * through IEntityValidator.
 */
using FluentValidation;
using Velrilin.Attachments.Sage100.Validation;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.ap._2.invoices.@add;

public class InvoiceAddJobCostActionValidator : AbstractValidator<job_cost>
{
    private readonly IEntityValidator _entityValidator;

    public InvoiceAddJobCostActionValidator(IEntityValidator entityValidator)
    {
        _entityValidator = entityValidator;

        RuleFor(cost => cost.job_id)
            .Cascade(CascadeMode.Stop)
            .NotNull()
            .MustAsync(async (jobId, _) => await _entityValidator.JobExistsInSage(jobId))
            .WithMessage("Provided Job Id does not exist in Sage 100");

        RuleFor(cost => cost.cost_code)    
            .Cascade(CascadeMode.Stop)
            .NotNull()
            .MustAsync(async (code, _) => await _entityValidator.CostCodeExistsInSage(code))
            .WithMessage("Provided Cost Code does not exist in Sage 100");

        RuleFor(cost => cost.cost_type)        
            .Cascade(CascadeMode.Stop)
            .NotNull()
            .MustAsync(async (costType, _) => await _entityValidator.CostTypeExistsInSage(costType));

        RuleFor(cost => cost.cost_amount)        
            .Cascade(CascadeMode.Stop)
            .NotNull()
            .NotEqual(0m)
            .WithMessage("Job cost cost_amount cannot be 0.");

        // The phase check runs only when phase_id has a value, which is why the null-forgiving
        // phase_id!.Value cannot throw. The phase is checked against job_id, so a phase that
        // exists only under another job fails.
        When(cost => cost.phase_id.HasValue, () =>
        {
            RuleFor(cost => cost)
                .Cascade(CascadeMode.Stop)
                .NotNull()
                .MustAsync(async (cost, _) =>await   entityValidator.JobPhaseExistsInSage(cost.phase_id!.Value, cost.job_id))
                .WithMessage("Provided Job Phase does not exist in Sage 100.");
        });
    }
}
