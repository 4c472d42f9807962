/*
 * Validates one invoice line item. It needs either a Sage 100 part or a free-text description, a
 * general ledger account that exists and has a supported type, and a subaccount that matches what
 * the account allows. Conditions on part_id and subaccount_id choose which rules run, and
 * IEntityValidator does all the Sage 100 lookups.
 */
using FluentValidation;
using Velrilin.Attachments.Sage100.Validation;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.ap._2.invoices.@add;

public class InvoiceAddLineItemActionValidator : AbstractValidator<line_item>
{
    private readonly IEntityValidator _entityValidator;

    public InvoiceAddLineItemActionValidator(IEntityValidator entityValidator)
    {
        _entityValidator = entityValidator;

        // With a part_id, only the part's existence is checked, and description and unit are not
        // limited.
        When(line => line.part_id.HasValue, () =>
        {
            RuleFor(line => line.part_id)
                .Cascade(CascadeMode.Stop)
                .NotNull()
                .MustAsync(async (partId, _) => await _entityValidator.PartExistsInSage(partId!.Value))
                .WithMessage("Provided part_id does not exist in Sage 100.");
        });

        // Without a part, the description is required and limited to 75 characters, and unit, if
        // given, is limited to 10.
        When(line => !line.part_id.HasValue, () =>
        {
            RuleFor(line => line.description)
                .RequiredWithMaxLength(75);

            RuleFor(line => line.unit)
                .MaximumLength(10);
        });

        RuleFor(line => line.quantity).NotNull();
        RuleFor(line => line.price).NotNull();
        
        // Stopping at the first failure keeps the account type check from running on an account
        // that was not found.
        RuleFor(line => line.account_id)        
            .Cascade(CascadeMode.Stop)
            .NotNull()
            .MustAsync(async (accountId, _) => await _entityValidator.GeneralLedgerAccountExistsInSage(accountId))
            .WithMessage("Provided account_id is does not exist in Sage 100.")
            .MustAsync(async (accountId, _) => await _entityValidator.IsSupportedApInvoiceAccountType(accountId))
            .WithMessage("Provided account_id is not a supported account type. Only overhead expense and direct expense accounts are currently supported.");

        // The two subaccount blocks exclude each other. With no subaccount_id, the account must
        // not take one. With a subaccount_id, the account must take subaccounts and must list that
        // subaccount.
        When(line => !line.subaccount_id.HasValue, () =>
        {
            RuleFor(line => line.account_id)
                .MustAsync(async (acct, _) => await _entityValidator.GeneralLedgerAccountDoesNotSupportSubaccount(acct))
                .WithMessage("Provided account_id requires a subaccount_id.");
        });

        When(line => line.subaccount_id.HasValue, () =>
        {
            RuleFor(line => line)
                .MustAsync(async (ln,_) => await _entityValidator.GeneralLedgerAccountSupportsSubaccount(ln.account_id))
                .WithMessage("A subaccount_id was provided, however the account_id does not support subaccounts.")
                .MustAsync(async (ln, _) =>
                    await _entityValidator.SubaccountExistsUnderGeneralLedgerAccount(ln.subaccount_id!.Value, ln.account_id))
                .WithMessage("Provided subaccount_id does not exist as a subaccount for the provided account_id.");
        });
    }
}
