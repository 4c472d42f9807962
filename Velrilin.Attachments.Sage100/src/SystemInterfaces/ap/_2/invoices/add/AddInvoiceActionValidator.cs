/*
 * Validates an incoming AP invoice add request with FluentValidation rules that are all declared
 * in the constructor and run later when the validator is invoked. Local checks (required fields,
 * lengths, date formats, allowed status and type, period range) mix with asynchronous lookups
 * through the injected entity validator that confirm referenced purchase orders, vendors, jobs,
 * phases and accounting periods exist in Sage 100. Line items, job costs and equipment costs are
 * each checked by child validators that share the same entity validator.
 */
using System.Linq;
using FluentValidation;
using PriviNia.Core.Extensions;
using JetBrains.Annotations;
using Velrilin.Attachments.Sage100.Validation;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.ap._2.invoices.add
{
    [UsedImplicitly]
    public class AddInvoiceActionValidator : AbstractValidator<AddInvoiceActionRequest>
    {
        /// <summary>
        /// The lambdas below capture this field and call it only at validation time, not during
        /// construction.
        /// </summary>
        private readonly IEntityValidator _entityValidator;

        public AddInvoiceActionValidator(IEntityValidator entityValidator)
        {
            _entityValidator = entityValidator;

            RuleFor(inv => inv.invoice_num).RequiredWithMaxLength(15);

            RuleFor(inv => inv.ap_reference)
                .NotNull();

            // Together with the next rule this requires at least one of purchase_order_num and
            // vendor_id; an empty purchase order number is accepted only when vendor_id has a
            // value.
            RuleFor(inv => inv.ap_reference.purchase_order_num)
                .NotEmpty()
                .Unless(inv => inv.ap_reference.vendor_id.HasValue);

            RuleFor(inv => inv.ap_reference.vendor_id)
                .NotNull()
                .Unless(inv => !string.IsNullOrWhiteSpace(inv.ap_reference.purchase_order_num));

            // The two When blocks make the references mutually exclusive: sending purchase order
            // "1234" with vendor_id 5 fails both Null rules, while sending only the purchase order
            // requires vendor_id to be null and checks that the order exists.
            When(inv => !string.IsNullOrWhiteSpace(inv.ap_reference?.purchase_order_num), () =>
            {
                RuleFor(inv => inv.ap_reference.vendor_id)
                    .Null()
                    .WithMessage("Providing vendor_id is not valid when purchase_order_num is provided.");

                RuleFor(inv => inv.ap_reference.purchase_order_num)
                    .MustAsync((poNum, _) => _entityValidator.PurchaseOrderExistsInSage(poNum))
                    .WithMessage("Provided purchase_order_num does not exist in Sage 100.");
            });

            When(inv => inv.ap_reference.vendor_id.HasValue, () =>
            {
                RuleFor(inv => inv.ap_reference.purchase_order_num)
                    .Null()
                    .WithMessage("Providing purchase_order_num is not valid when vendor_id is provided.");

                RuleFor(inv => inv.ap_reference.vendor_id)
                    .MustAsync((vendorId, _) => _entityValidator.VendorExistsInSage(vendorId.Value))
                    .WithMessage("Provided vendor_id does not exist in Sage 100.");
            });

            RuleFor(inv => inv.description).RequiredWithMaxLength(30);

            // Stopping on the first failure means an empty invoice_date reports only the NotEmpty
            // error, not a format error as well.
            RuleFor(inv => inv.invoice_date).Cascade(CascadeMode.StopOnFirstFailure).NotEmpty()
                .ValidDateStringFormat();

            // Due and discount dates are optional, so their format is checked only when a
            // non-blank value is sent.
            When(inv => !string.IsNullOrWhiteSpace(inv.due_date), () =>
            {
                RuleFor(inv => inv.due_date)
                    .ValidDateStringFormat();
            });

            When(inv => !string.IsNullOrWhiteSpace(inv.discount_date), () =>
            {
                RuleFor(inv => inv.discount_date)
                    .ValidDateStringFormat();
            });

            // Any status other than Open and any type other than Contract is rejected.
            RuleFor(inv => inv.status)
                .Equal(Sage100Statuses.ApInvoiceStatus.Open)
                .WithMessage("Only invoice status 1-Open is currently supported.");

            RuleFor(inv => inv.type)
                .Equal(ApInvoiceType.Contract)
                .WithMessage("Only invoice type 1-Contract is currently supported.");

            When(inv => inv.posting_period != null, () =>
            {
                // A null period stops before the range check; values such as 0 or 13 fail the 1 to
                // 12 range.
                RuleFor(inv => inv.posting_period.period).Cascade(CascadeMode.StopOnFirstFailure).NotNull()
                    .InclusiveBetween(1, 12).WithMessage("Posting period must be from 1 to 12.");

                RuleFor(inv => inv.posting_period.year)
                    .NotNull();

                // The active check runs only if the period exists, so an unknown period yields
                // just the existence message.
                RuleFor(inv => inv).Cascade(CascadeMode.StopOnFirstFailure)
                    .MustAsync((invoice, _) => _entityValidator.AccountingPeriodExistsInSage(invoice.posting_period.year, invoice.posting_period.period))
                    .WithMessage("Provided posting period does not exist in Sage 100.")
                    .MustAsync((invoice, _) => _entityValidator.AccountingPeriodIsActiveInSage(invoice.posting_period.year, invoice.posting_period.period))
                    .WithMessage("Provided posting period is not active in Sage 100");
            });

            // This check runs on every request, with line_items and job_costs passed as given.
            RuleFor(inv => inv)
                .MustAsync((inv, _) => _entityValidator.JobCostTotalMatchesApInvoiceLineDirectExpenseTotal(inv.line_items, inv.job_costs))
                .WithMessage("Invoice total for direct expense accounts does not equal the provided job costs total.");

            // An empty or missing line list stops here, so the discount comparison never sees an
            // invoice with no lines.
            RuleFor(inv => inv.line_items).Cascade(CascadeMode.StopOnFirstFailure)
                .Must(lines => lines.IsAny()).WithMessage("At least one line_item is required.")
                .Must((invoice, _) => _entityValidator.ApInvoiceDiscountIsValid(invoice.line_items, invoice.discount))
                .WithMessage("Discount amount must be less than invoice total.");

            When(inv => inv.job_id.HasValue, () =>
            {
                RuleFor(inv => inv.job_id).Cascade(CascadeMode.StopOnFirstFailure)
                    .MustAsync((jobId, _) => _entityValidator.JobExistsInSage(jobId.Value))
                    .WithMessage("Provided job_id does not exist in Sage 100.");

                // Nested inside the job_id block, so the purchase order job is compared only when
                // both job_id and a purchase order number are present.
                When(inv => !string.IsNullOrWhiteSpace(inv.ap_reference?.purchase_order_num), () =>
                {
                    RuleFor(inv => inv)
                        .MustAsync((invoice, _) => _entityValidator.PurchaseOrderJobMatchesJobId(invoice.ap_reference.purchase_order_num, invoice.job_id.Value))
                        .WithMessage("Provided job_id does not match Job from provided purchase_order_num.");
                });
            });

            When(inv => inv.phase_id.HasValue, () =>
            {
                // The first Must guards the later job_id.Value reads: without a job_id the chain
                // stops before either lookup runs.
                RuleFor(inv => inv).Cascade(CascadeMode.StopOnFirstFailure)
                    .Must(invoice => invoice.job_id.HasValue)
                        .WithMessage("When phase_id is provided, job_id is required.")
                    .MustAsync((inv, _) => _entityValidator.JobExistsInSage(inv.job_id.Value))
                        .WithMessage("When phase_id is provided job_id is required.")
                    .MustAsync((inv, _) => _entityValidator.JobPhaseExistsInSage(inv.phase_id.Value, inv.job_id.Value))
                        .WithMessage("Provided phase_id does not exist in Sage 100.");
                    
                When(inv => !string.IsNullOrWhiteSpace(inv.ap_reference?.purchase_order_num), () =>
                {
                    // A purchase order whose phase is null or a default value skips the
                    // comparison, so any phase_id is accepted for it.
                    RuleFor(inv => inv)
                        .MustAsync((invoice, _) => _entityValidator.PurchaseOrderPhaseMatchesPhaseId(invoice.ap_reference.purchase_order_num, invoice.phase_id.Value))
                            .UnlessAsync((invoice, _) => _entityValidator.PurchaseOrderPhaseIsNullOrDefaultValue(invoice.ap_reference.purchase_order_num))
                                .WithMessage("Provided phase_id does not match phase from provided purchase_order_num.");
                });
            });

            // Each element of the three collections is checked by its own child validator, which
            // receives the same entity validator for its lookups.
            RuleForEach(inv => inv.line_items).SetValidator(new InvoiceAddLineItemActionValidator(_entityValidator));

            RuleForEach(inv => inv.job_costs).SetValidator(new InvoiceAddJobCostActionValidator(_entityValidator));

            RuleForEach(inv => inv.equipment_costs).SetValidator(new InvoiceAddEquipmentCostActionValidator(_entityValidator));
        }
    }
}
