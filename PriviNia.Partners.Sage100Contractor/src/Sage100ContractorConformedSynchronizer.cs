/*
 * Runs one Sage 100 Contractor to conformed-model synchronization job as a fixed sequence of copy
 * steps. Each step is a generator object handed to the base class's ExecuteAsync or
 * ExecuteInsertAsync. A step is enabled by the Sync flag of its section in Config, and it receives
 * the service id, the organization id, an options object and the single shared AccountDbContext.
 * Steps are awaited one at a time in source order. Header entities therefore finish before their
 * line items, and an exception thrown by any step stops every step after it.
 */
using System;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Threading.Tasks;
using PriviNia.Core;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SqlGenerator;
using PriviNia.Partners.Sage100Contractor.ConfigModels;
using PriviNia.Partners.Sage100Contractor.Database;
using PriviNia.Partners.Sage100Contractor.SqlGenerators.Conformed;
using SqlGenerator;

namespace PriviNia.Partners.Sage100Contractor
{
    /// <summary>
    /// The attribute gives this runner its display name and ties it to the same config type that
    /// the generic base class takes as its type argument.
    /// </summary>
    [ServiceRunner("Sage100Contractor Conformed Synchronizer", typeof(Sage100ContractorConformedSyncConfig))]
    // ReSharper disable once InconsistentNaming
    public class Sage100ContractorConformedSynchronizer : Synchronizer<Sage100ContractorConformedSyncConfig>
    {
        /// <summary>
        /// RunAsync hands this one context, created in the constructor, to every step, so all steps
        /// share it. The public setter lets a caller replace it before RunAsync starts.
        /// </summary>
        public AccountDbContext ConformedContext { get; set; }

        /// <summary>
        /// MEF calls this constructor with the exports named serviceConfiguration and jobId and
        /// passes both values on to the base class unchanged.
        /// </summary>
        [ImportingConstructor]
        public Sage100ContractorConformedSynchronizer([Import("serviceConfiguration")] ServiceConfigurationBase serviceConfiguration, [Import("jobId")] Guid jobId) : base(serviceConfiguration, jobId)
        {
            ConformedContext = new AccountDbContext();
        }

        public override async Task RunAsync()
        {
            // Cost codes and job cost codes are mutually exclusive targets. The check runs before
            // any step, so a conflicting config writes nothing. If both Sync flags are true, the
            // method throws. If either section is null, ?. yields null, null == true is false, and
            // no exception is raised.
            if (Config.CostCodeOptions?.Sync == true)
            {
                if (Config.JobCostCodeOptions?.Sync == true)
                {
                    throw new Exception("Both Cost Codes and Job Cost Codes are configured to sync to conformed. Only one of these may be active.");
                }
            }

            // Every block below follows the same gate. A null options section or a false Sync flag
            // skips that step without logging or error, and the method moves on to the next block.
            if (Config.TaxDistrictsToTaxRates?.Sync == true)
            {
                await ExecuteAsync(new TaxEntityToConformedTaxRate(
                    ServiceId,
                    OrganizationId,
                    Config.VendorOptions,
                    ConformedContext
                ));
            }

            if (Config.ApInvoiceSyncOptions?.Sync == true)
            {
                await ExecuteAsync(new ApInvoiceToConformedApInvoice(
                    ServiceId,
                    OrganizationId,
                    Config.VendorOptions,
                    ConformedContext
                ));
                // Invoice lines start only after the invoice header step has completed, because
                // each await finishes before the next ExecuteAsync call is made.
                await ExecuteAsync(new ApInvoiceLineToConformedApInvoiceLine(
                    ServiceId,
                    OrganizationId,
                    Config.VendorOptions,
                    ConformedContext
                ));
            }

            if (Config.EmployeeOptions?.Sync == true)
            {
                await ExecuteAsync(new EmployeeToConformedEmployee(
                    ServiceId,
                    OrganizationId,
                    Config.EmployeeOptions,
                    ConformedContext
                ));
            }

            if (Config.ClientOptions?.Sync == true)
            {
                await ExecuteAsync(new ClientToConformedCustomer(
                    ServiceId,
                    OrganizationId,
                    Config.ClientOptions,
                    ConformedContext
                ));
            }

            if (Config.StandardCostCodeOptions?.Sync == true)
            {
                await ExecuteAsync(new DivisionToConformedStandardCostCode(
                    ServiceId,
                    OrganizationId,
                    new SyncOptions(),
                    ConformedContext
                ));
            }

            // This is the same flag checked at the top of the method. Reaching this step means
            // JobCostCodeOptions is not also syncing.
            if (Config.CostCodeOptions?.Sync == true)
            {
                await ExecuteAsync(new CostCodeToConformedCostCode(
                    ServiceId,
                    OrganizationId,
                    Config.CostCodeOptions,
                    ConformedContext
                ));
            }

            // Cost types are passed their own CostTypeOptions.
            if (Config.CostTypeOptions?.Sync == true)
            {
                await ExecuteAsync(new CostTypeToConformedCostType(
                    ServiceId,
                    OrganizationId,
                    Config.CostTypeOptions,
                    ConformedContext
                ));
            }

            if (Config.EquipmentOptions?.Sync == true)
            {
                await ExecuteAsync(new EquipmentToConformedItem(
                    ServiceId,
                    OrganizationId,
                    Config.EquipmentOptions,
                    ConformedContext
                ));
            }

            if (Config.JobOptions?.Sync == true)
            {
                await ExecuteAsync(new JobToConformedProject(
                    ServiceId,
                    OrganizationId,
                    Config.JobOptions,
                    ConformedContext
                ));
            }

            // This block can only run when CostCodeOptions is off or null. Otherwise the opening
            // check would already have thrown.
            if (Config.JobCostCodeOptions?.Sync == true)
            {
                await ExecuteAsync(new JobCostCodesToConformedCostCodes(
                    ServiceId,
                    OrganizationId,
                    Config.JobCostCodeOptions,
                    ConformedContext
                ));
            }

            if (Config.VendorOptions?.Sync == true)
            {
                await ExecuteAsync(new VendorToConformedVendor(
                    ServiceId,
                    OrganizationId,
                    Config.VendorOptions,
                    ConformedContext
                ));
            }

            if (Config.LedgerAccountSyncOptions?.Sync == true)
            {
                await ExecuteAsync(new LedgerAccountsToChartOfAccounts(
                    ServiceId,
                    OrganizationId,
                    Config.LedgerAccountSyncOptions,
                    ConformedContext
                ));

                // Waits a fixed second after the ledger account step completes and before the
                // subaccount step begins. The delay applies on every run that has ledger syncing
                // enabled, and it adds to the total job time.
                await Task.Delay(1000);

                // Subaccounts use the same LedgerAccountSyncOptions as accounts, so a single flag
                // turns both steps on or off together.
                await ExecuteAsync(new LedgerSubaccountsToChartOfAccounts(
                    ServiceId,
                    OrganizationId,
                    Config.LedgerAccountSyncOptions,
                    ConformedContext
                ));
            }

            if (Config.ARInvoiceOptions?.Sync == true)
            {
                await ExecuteAsync(new ARInvoiceToConformedArInvoice(
                    ServiceId,
                    OrganizationId,
                    Config.ARInvoiceOptions,
                    ConformedContext
                ));

                // AR invoice lines run after the AR invoice headers and share ARInvoiceOptions, so
                // both steps are enabled or disabled as a pair.
                await ExecuteAsync(new ARInvoiceLineToConformedArInvoiceLine(
                    ServiceId,
                    OrganizationId,
                    Config.ARInvoiceOptions,
                    ConformedContext
                ));
            }

            if (Config.CreditMemoOptions?.Sync == true)
            {
                await ExecuteAsync(new ArInvoiceToConformedCreditMemo(
                    ServiceId,
                    OrganizationId,
                    Config.CreditMemoOptions,
                    ConformedContext
                ));

                // Credit memo lines run after the credit memo headers, under the same
                // CreditMemoOptions gate.
                await ExecuteAsync(new ArInvoiceLineToConformedCreditMemoLine(
                    ServiceId,
                    OrganizationId,
                    Config.CreditMemoOptions,
                    ConformedContext
                ));
            }

            // Payment steps are gated by and run with their own payment options.
            if (Config?.ApPaymentSyncOptions?.Sync == true)
            {
                await ExecuteAsync(new ApPaymentToConformedVendorPayment(
                    ServiceId,
                    OrganizationId,
                    Config.ApPaymentSyncOptions,
                    ConformedContext
                ));
            }

            if (Config?.ArPaymentSyncOptions?.Sync == true)
            {
                // From here on, conditions use Config?. as well as the section's ?., so a null
                // Config skips these blocks rather than failing at this point.
                await ExecuteAsync(new ArPaymentToConformedCustomerPayment(
                    ServiceId,
                    OrganizationId,
                    Config.ArPaymentSyncOptions,
                    ConformedContext
                ));

                // Payment line items follow the customer payment step, so the lines run only after
                // that step has completed.
                await ExecuteAsync(new ArPaymentToConformedCustomerPaymentLineItem(
                    ServiceId,
                    OrganizationId,
                    Config.ArPaymentSyncOptions,
                    ConformedContext
                ));
            }

            if (Config?.JobPhaseSyncOptions?.Sync == true)
            {
                await ExecuteAsync(
                    new JobPhasesToConformedSageJobPhases(
                        ServiceId, OrganizationId, Config.JobPhaseSyncOptions, ConformedContext
                    )
                );
            }

            if (Config?.SubcontractSyncOptions?.Sync == true)
            {
                // A subcontract header and its items form a pair gated by SubcontractSyncOptions,
                // with items written only after the header step returns.
                await ExecuteAsync(
                    new SubcontractToConformedSubcontract(
                        ServiceId, OrganizationId, Config.SubcontractSyncOptions, ConformedContext
                    )
                );

                await ExecuteAsync(
                    new SubcontracLineItemToConformedSubcontractItem(
                        ServiceId, OrganizationId, Config.SubcontractSyncOptions, ConformedContext
                    )
                );
            }

            if (Config?.PurchaseOrderSyncOptions?.Sync == true)
            {
                await ExecuteAsync(
                    new PurchaseOrderToConformedPurchaseOrder(
                        ServiceId, OrganizationId, Config.PurchaseOrderSyncOptions, ConformedContext
                    )
                );

                // Purchase order items run after the purchase order header step, both under
                // PurchaseOrderSyncOptions.
                await ExecuteAsync(
                    new PurchaseOrderLineItemToConformedPurchaseOrderItem(
                        ServiceId, OrganizationId, Config.PurchaseOrderSyncOptions, ConformedContext
                    )
                );
            }

            if (Config?.SubContractChangeOrderOptions?.Sync == true)
            {
                // The three change order steps go through ExecuteInsertAsync rather than
                // ExecuteAsync, which every other step uses. They run in a fixed order: change
                // orders, then prime change details, then budget and sub change details.
                await ExecuteInsertAsync(
                    new ChangeOrderToSubcontractChangeOrder(
                        ServiceId, OrganizationId, Config.PurchaseOrderSyncOptions, ConformedContext
                    )
                );

                await ExecuteInsertAsync(
                    new PrimeChangeDetailToSubcontractChangeOrderItem(
                        ServiceId, OrganizationId, Config.PurchaseOrderSyncOptions, ConformedContext
                    )
                );

                await ExecuteInsertAsync(
                    new BudgetAndSubChangeDetailToBudgetAndSubChangeOrderItem(
                        ServiceId, OrganizationId, Config.PurchaseOrderSyncOptions, ConformedContext
                    )
                );
            }
        }
    }
}
