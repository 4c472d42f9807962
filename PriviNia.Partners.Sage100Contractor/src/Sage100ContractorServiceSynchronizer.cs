/*
 * Runs one synchronization job for a Sage 100 Contractor target by walking a fixed sequence of
 * record kinds in the config. For every kind whose options have Sync set to true, it builds a
 * generator object from the inherited ServiceId, OrganizationId and an options object, then passes
 * it to the base class's ExecuteAsync or ExecuteInsertAsync. MEF composition creates the class and
 * passes the service configuration and job id through to the base Synchronizer. Steps run one at a
 * time because each is awaited before the next begins, and header generators are awaited before
 * their line generators.
 */
using PriviNia.Core;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Sage100Contractor.ConfigModels;
using PriviNia.Partners.Sage100Contractor.Models;
using PriviNia.Partners.Sage100Contractor.SqlGenerators.Service;
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;

namespace PriviNia.Partners.Sage100Contractor
{
    /// <summary>
    /// The attribute pairs a display name with the config type, which is the same type given as the
    /// generic argument to Synchronizer, so the Config property is typed as
    /// Sage100ContractorServiceSyncConfig.
    /// </summary>
    [ServiceRunner("Sage100Contractor Service Synchronizer", typeof(Sage100ContractorServiceSyncConfig))]
    public class Sage100ContractorServiceSynchronizer : Synchronizer<Sage100ContractorServiceSyncConfig>
    {
        /// <summary>
        /// MEF calls this constructor and fills the parameters from exports with the contract names
        /// "serviceConfiguration" and "jobId". The base constructor stores them, so the body has
        /// nothing left to do.
        /// </summary>
        [ImportingConstructor]        
        public Sage100ContractorServiceSynchronizer([Import("serviceConfiguration")]ServiceConfigurationBase serviceConfiguration, [Import("jobId")] Guid jobId) : base(serviceConfiguration, jobId)
        {

        }

        /// <summary>
        /// The blocks below run in a fixed order: master data (clients, cost codes, employees,
        /// equipment, jobs, vendors), then receivables, payroll, payables, ledger, subcontracts,
        /// purchase orders and change orders. If an awaited step throws, the exception leaves
        /// RunAsync and no later step runs.
        /// </summary>
        public override async Task RunAsync()
        {
            // The null-conditional chain turns a missing Config or missing options into null, and
            // null == true is false, so an absent section is skipped rather than throwing. Inside
            // the block the options are known to be non-null, which is why they are read without
            // ?.
            if (this.Config?.ClientSyncOptions?.Sync == true)
            {
                // For the simple kinds, one generator goes through ExecuteAsync. The multi-part
                // kinds further down use ExecuteInsertAsync instead.
                var client = new ConformedCustomerToClient(ServiceId, OrganizationId, Config.ClientSyncOptions);
                await ExecuteAsync(client);
            }

            if (this.Config?.CostCodeSyncOptions?.Sync == true)
            {
                ConformedCostCodeToCostCode costcode = new ConformedCostCodeToCostCode(ServiceId, OrganizationId, Config.CostCodeSyncOptions);
                await ExecuteAsync(costcode);
            }

            if (this.Config?.EmployeeSyncOptions?.Sync == true)
            {
                ConformedEmployeeToEmployee employee = new ConformedEmployeeToEmployee(ServiceId, OrganizationId, Config.EmployeeSyncOptions);
                await ExecuteAsync(employee);
            }

            if (this.Config?.EquipmentSyncOptions?.Sync == true)
            {
                ConformedItemToEquipment equipment = new ConformedItemToEquipment(ServiceId, OrganizationId, Config.EquipmentSyncOptions);
                await ExecuteAsync(equipment);
            }

            if (this.Config?.JobSyncOptions?.Sync == true)
            {
                ConformedProjectToJob project = new ConformedProjectToJob(ServiceId, OrganizationId, Config.JobSyncOptions);
                await ExecuteAsync(project);
            }

            if (this.Config?.VendorSyncOptions?.Sync == true)
            {
                ConformedVendorToVendor vendor = new ConformedVendorToVendor(ServiceId, OrganizationId, Config.VendorSyncOptions);
                await ExecuteAsync(vendor);
            }
            

            // Header rows are awaited before line rows, so the invoice generator finishes before
            // the line generator starts.
            if (this.Config?.ARInvoiceSyncOptions?.Sync == true)
            {
                ConformedArInvoiceToARInvoice invoice = new ConformedArInvoiceToARInvoice(ServiceId, OrganizationId, Config.ARInvoiceSyncOptions);
                await ExecuteInsertAsync(invoice);

                // The line generator gets a new InvoiceSyncOptions object that carries only the
                // line-item script. Its other properties keep their default values instead of
                // being copied from ARInvoiceSyncOptions.
                ConformedArInvoiceLineToARInvoiceLine invoiceLine = new ConformedArInvoiceLineToARInvoiceLine(ServiceId, OrganizationId, new InvoiceSyncOptions() { CSharpScript = Config.ARInvoiceSyncOptions.LineItemCSharpScript});
                await ExecuteInsertAsync(invoiceLine);
            }
            // Credit memo headers and credit memo lines are controlled by two separate Sync flags,
            // so either one can run without the other.
            if (this.Config?.CreditMemoSyncOptions?.Sync == true)
            {
                ConformedCreditMemoToArInvoice memo = new ConformedCreditMemoToArInvoice(ServiceId, OrganizationId, Config.ARInvoiceSyncOptions);
                await ExecuteAsync(memo);        
            }
            if (this.Config?.CreditMemoLinesSyncOptions?.Sync == true)
            {
                ConformedCreditMemoLineToARInvoiceLine lines = new ConformedCreditMemoLineToARInvoiceLine(ServiceId, OrganizationId, Config.CreditMemoLinesSyncOptions);
                await ExecuteAsync(lines);
            }
            // A customer payment is written in two steps: the payment header first, then the
            // payment lines, and both steps receive the same CustomerPaymentSyncOptions.
            if (this.Config?.CustomerPaymentSyncOptions?.Sync == true)
            {
                ConformedCustPaymentToArPaymentHeader customerPayment = new ConformedCustPaymentToArPaymentHeader(ServiceId, OrganizationId, Config.CustomerPaymentSyncOptions);
                await ExecuteInsertAsync(customerPayment);

                ConformedCustPaymentLineToArPayment custPaymentLine = new ConformedCustPaymentLineToArPayment(ServiceId, OrganizationId, Config.CustomerPaymentSyncOptions);
                await ExecuteInsertAsync(custPaymentLine);
            }
            // Time entries map to daily payroll in a single ExecuteAsync step.
            if (this.Config?.DailyPayrollSyncOptions?.Sync == true)
            {
                ConformedTimeEntryToDailyPayroll timeEntry = new ConformedTimeEntryToDailyPayroll(ServiceId, OrganizationId, Config.DailyPayrollSyncOptions);
                await ExecuteAsync(timeEntry);
            }
            if (this.Config?.ApInvoiceSyncOptions?.Sync == true)
            {
                ConformedApInvoiceToSdbApInvoice invoice = new ConformedApInvoiceToSdbApInvoice(ServiceId, OrganizationId, Config.ApInvoiceSyncOptions);
                await ExecuteInsertAsync(invoice);

                // As with AR invoice lines, only LineItemCSharpScript is carried into the new
                // options object for AP invoice lines.
                ConformedApInvoiceLineToSdbApInvoiceLineItem invoiceLine = new ConformedApInvoiceLineToSdbApInvoiceLineItem(ServiceId, OrganizationId, new InvoiceSyncOptions() { CSharpScript = Config.ApInvoiceSyncOptions.LineItemCSharpScript });
                await ExecuteInsertAsync(invoiceLine);
            }
            // Vendor payments follow the same header-then-line order as customer payments and
            // share a single options object.
            if (this.Config?.ApPaymentSyncOptions?.Sync == true)
            {
                ConformedVendorPaymentToApPaymentHeader vendorPayment = new ConformedVendorPaymentToApPaymentHeader(ServiceId, OrganizationId, Config.ApPaymentSyncOptions);
                await ExecuteInsertAsync(vendorPayment);

                ConformedVendorPaymentLineItemToApPayment vendorPaymentLine = new ConformedVendorPaymentLineItemToApPayment(ServiceId, OrganizationId, Config.ApPaymentSyncOptions);
                await ExecuteInsertAsync(vendorPaymentLine);
            }
            if (this.Config?.LedgerTransactionSyncOptions?.Sync == true)
            {
                // The transaction header and its line items are built from the same
                // LedgerTransactionSyncOptions and are inserted in that order.
                ConformedJournalEntryToLedgerTransaction transaction = new ConformedJournalEntryToLedgerTransaction(ServiceId, OrganizationId, Config?.LedgerTransactionSyncOptions);
                await ExecuteInsertAsync(transaction);

                ConformedJournalEntryLineToLedgerTransactionLineItem transactionLineItem = new ConformedJournalEntryLineToLedgerTransactionLineItem(ServiceId, OrganizationId, Config?.LedgerTransactionSyncOptions);
                await ExecuteInsertAsync(transactionLineItem);
            }

            //Subcontract
            if (this.Config?.SubcontractSyncOptions?.Sync == true)
            {

                // The subcontract header is inserted and awaited before its line items start.
                ConformedSubcontractToSdbSubcontract subcontract = new ConformedSubcontractToSdbSubcontract(ServiceId, OrganizationId, Config?.SubcontractSyncOptions);
                await ExecuteInsertAsync(subcontract);

                ConformedSubcontractLineItemToSdbSubcontractLineItem subcontractLineItem = new ConformedSubcontractLineItemToSdbSubcontractLineItem(ServiceId, OrganizationId, Config?.SubcontractSyncOptions);
                await ExecuteInsertAsync(subcontractLineItem);

            }

            //PurchaseOrder
            if (this.Config?.PurchaseOrderOptions?.Sync == true)
            {

                // The purchase order header comes before its line items, and both generators
                // receive PurchaseOrderOptions.
                ConformedPurchaseOrderToSdbPurchaseOrder purchaseOrder = new ConformedPurchaseOrderToSdbPurchaseOrder(ServiceId, OrganizationId, Config?.PurchaseOrderOptions);
                await ExecuteInsertAsync(purchaseOrder);

                ConformedPurchaseOrderLineItemtoSdbPurchaseOrderLineItem purchaseOrderLineItem = new ConformedPurchaseOrderLineItemtoSdbPurchaseOrderLineItem(ServiceId, OrganizationId, Config?.PurchaseOrderOptions);
                await ExecuteInsertAsync(purchaseOrderLineItem);
         
            }

            //Change Order
            if (this.Config?.ChangeOrderOptions?.Sync == true)
            {

                // Three inserts run in sequence: the change order, then prime change details, then
                // budget and subcontract change details. A failure in an earlier await stops the
                // ones after it.
                ConformedSubcontractChangeOrderToChangeOrder changeOrder = new ConformedSubcontractChangeOrderToChangeOrder(ServiceId, OrganizationId, Config?.PurchaseOrderOptions);
                await ExecuteInsertAsync(changeOrder);

                ConformedSubcontractChangeOrderItemToPrimeChangeDetail primeChangeDetail = new ConformedSubcontractChangeOrderItemToPrimeChangeDetail(ServiceId, OrganizationId, Config?.PurchaseOrderOptions);
                await ExecuteInsertAsync(primeChangeDetail);

                ConformedBudgetAndSubChangeOrderItemToBudgetAndSubChangeDetail budgetAndSubChangeDetail = new ConformedBudgetAndSubChangeOrderItemToBudgetAndSubChangeDetail(ServiceId, OrganizationId, Config?.PurchaseOrderOptions);
                await ExecuteInsertAsync(budgetAndSubChangeDetail);
            }
        }
    }
}
