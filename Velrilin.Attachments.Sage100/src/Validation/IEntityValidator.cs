/*
 * Declares the checks run against Sage data before records are written: whether purchase orders,
 * parts, accounts, periods, subaccounts, jobs, phases, cost codes and types, vendors and equipment
 * exist. It also checks that account types, purchase-order links and totals agree.
 */
using Velrilin.Attachments.Sage100.SystemInterfaces.ap._2.invoices.add;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Sage100.Validation
{
    public interface IEntityValidator
    {
        /// <summary>
        /// Purchase orders are identified by a string number, while most other entities use numeric
        /// ids.
        /// </summary>
        Task<bool> PurchaseOrderExistsInSage(string purchaseOrderNumber);
        Task<bool> PartExistsInSage(long partId);
        Task<bool> GeneralLedgerAccountExistsInSage(long accountId);
        Task<bool> GeneralLedgerAccountIsOverheadExpenseType(long accountId);
        Task<bool> AccountingPeriodExistsInSage(int year, int period);
        Task<bool> AccountingPeriodIsActiveInSage(int year, int period);
        Task<bool> SubaccountExistsUnderGeneralLedgerAccount(long subaccountId, long accountId);
        /// <summary>
        /// Supports and does-not-support are separate members, so each can be called on its own.
        /// </summary>
        Task<bool> GeneralLedgerAccountSupportsSubaccount(long accountId);
        Task<bool> GeneralLedgerAccountDoesNotSupportSubaccount(long accountId);
        Task<bool> JobExistsInSage(long jobId);
        /// <summary>
        /// Cost codes are passed as decimal, unlike the integer cost type.
        /// </summary>
        Task<bool> CostCodeExistsInSage(decimal costCode);
        Task<bool> CostTypeExistsInSage(int costType);
        /// <summary>
        /// Compares the invoice line items with the job cost entries, taking both sets together.
        /// </summary>
        Task<bool> JobCostTotalMatchesApInvoiceLineDirectExpenseTotal(IEnumerable<line_item> lineItems, IEnumerable<job_cost> jobCosts);
        Task<bool> GeneralLedgerAccountIsDirectExpenseType(long accountId);
        Task<bool> JobPhaseExistsInSage(long phaseId, long jobId);
        Task<bool> IsSupportedApInvoiceAccountType(long accountId);
        Task<bool> VendorExistsInSage(long vendorId);
        Task<bool> PurchaseOrderJobMatchesJobId(string purchaseOrderNumber, long jobId);
        Task<bool> PurchaseOrderPhaseMatchesPhaseId(string purchaseOrderNumber, long phaseId);
        /// <summary>
        /// The only synchronous member; it takes the line items and a nullable discount directly.
        /// </summary>
        bool ApInvoiceDiscountIsValid(IEnumerable<line_item> lineItems, decimal? discount);
        Task<bool> PurchaseOrderPhaseIsNullOrDefaultValue(string purchaseOrderNum);
        Task<bool> EquipmentExistsInSage(string equipment);
    }
}
