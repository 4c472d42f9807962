/*
 * Gathers the partner's per-entity sync settings into one configuration object derived from
 * ConfigBase. Each property holds the options for one kind of record, and its Title attribute
 * supplies the label used by the service config schema. Most entries use the plain SyncOptions
 * type. The AR and AP invoice entries use InvoiceSyncOptions, which adds the line-item script.
 */
using System.ComponentModel.DataAnnotations;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.Sage100Contractor.ConfigModels
{
    public class Sage100ContractorServiceSyncConfig : ConfigBase
    {
        
        [Title("Client Sync Options")]
        public SyncOptions ClientSyncOptions { get; set; }

        [Title("CostCode Sync Options")]
        public SyncOptions CostCodeSyncOptions { get; set; }

        [Title("Employee Sync Options")]
        public SyncOptions EmployeeSyncOptions { get; set; }

        [Title("Equipment Sync Options")]
        public SyncOptions EquipmentSyncOptions { get; set; }
        
        [Title("JobId Sync Options")]
        public SyncOptions JobSyncOptions { get; set; }
        
        [Title("Vendor Sync Options")]
        public SyncOptions VendorSyncOptions { get; set; } 
        
        [Title("Credit Memo Sync Options")]
        public SyncOptions CreditMemoSyncOptions { get; set; }
        
        [Title("Credit Memo Lines Sync Options")]
        public SyncOptions CreditMemoLinesSyncOptions { get; set; }
        
        [Title("Daily Payroll Sync Options")]
        public SyncOptions DailyPayrollSyncOptions { get; set; }
        
        /// <summary>
        /// The two invoice entries share InvoiceSyncOptions, so each can carry its own line-item
        /// script.
        /// </summary>
        [Title("AR Invoices Sync Options")]
        public InvoiceSyncOptions ARInvoiceSyncOptions { get; set; }
        
        [Title("AP Invoice Sync Options")]
        public InvoiceSyncOptions ApInvoiceSyncOptions { get; set; }
        
        [Title("AP Payment Sync Options")]       
        public SyncOptions ApPaymentSyncOptions { get; set; }
        
        /// <summary>
        /// The AR payment settings are stored under the CustomerPaymentSyncOptions property.
        /// </summary>
        [Title("AR Payment Sync Options")]
        public SyncOptions CustomerPaymentSyncOptions { get; set; }
        
        [Title("Ledger Transaction Sync Options")]
        public SyncOptions LedgerTransactionSyncOptions { get; set; }

        [Title("Subcontract Sync Options")]
        public SyncOptions SubcontractSyncOptions { get; set; }

        [Title("Purchase Order Options")]
        public SyncOptions PurchaseOrderOptions { get; set; }

        [Title("Change Order Options")]
        public SyncOptions ChangeOrderOptions { get; set; }
    }
}
