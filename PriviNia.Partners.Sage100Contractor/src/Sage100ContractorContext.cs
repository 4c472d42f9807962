/*
 * Defines the Entity Framework 6 context for the Sage 100 Contractor connector, with one set per
 * table: customers, staff, jobs, AR and AP invoices and payments, ledger, tax, change orders,
 * budgets, subcontracts, purchase orders and attachments. The constructor hands a fixed name to
 * the shared connector base context. The model-building override turns off delete cascades on
 * chosen relationships. It also keeps certain double-underscore reference properties out of the
 * database schema.
 */
namespace PriviNia.Partners.Sage100Contractor
{
    using System.Data.Entity;
    using System.Data.Entity.ModelConfiguration.Conventions;

    using PriviNia.Core.ServiceDatabase;
    using PriviNia.Partners.Sage100Contractor.Models;

    public class Sage100ContractorContext : ConnectorSdbContext
    {
        /// <summary>
        /// Each set is virtual, so a subclass or a mocking library can replace it with its own
        /// implementation.
        /// </summary>
        public virtual DbSet<Client> Clients { get; set; }

        public virtual DbSet<Employee> Employees { get; set; }

        public virtual DbSet<Equipment> Equipments { get; set; }

        public virtual DbSet<Job> Jobs { get; set; }

        public virtual DbSet<Vendor> Vendors { get; set; }

        public virtual DbSet<ArInvoice> ARInvoices { get; set; }

        public virtual DbSet<ArInvoiceLine> ARInvoiceLines { get; set; }

        public virtual DbSet<ArPaymentHeader> ArPaymentHeaders { get; set; }

        public virtual DbSet<ArPayment> ArPayments { get; set; }

        public virtual DbSet<DailyPayroll> DailyPayrolls { get; set; }

        public virtual DbSet<CostCode> CostCodes { get; set; }

        public virtual DbSet<CostType> CostTypes { get; set; }

        public virtual DbSet<ApInvoice> ApInvoices { get; set; }

        public virtual DbSet<ApInvoiceLineItem> ApInvoiceLines { get; set; }

        public virtual DbSet<ApPaymentHeader> ApPaymentHeaders { get; set; }

        public virtual DbSet<ApPayment> ApPayments { get; set; }

        public virtual DbSet<LedgerAccount> LedgerAccounts { get; set; }

        public virtual DbSet<LedgerSubaccount> LedgerSubaccounts { get; set; }

        public virtual DbSet<StateTax> StateTaxes { get; set; }

        public virtual DbSet<TaxEntity> TaxEntities { get; set; }

        public virtual DbSet<TaxDistrict> TaxDistricts { get; set; }

        public virtual DbSet<DedicatedAccount> DedicatedAccounts { get; set; }

        public virtual DbSet<AccountRange> AccountRanges { get; set; }

        public virtual DbSet<Part> Parts { get; set; }

        public virtual DbSet<LedgerSetupValues> LedgerSetupValues { get; set; }

        public virtual DbSet<JobCostCodes> JobCostCodes { get; set; }

        public virtual DbSet<LedgerTransaction> LedgerTransactions { get; set; }

        public virtual DbSet<LedgerTransactionLineItem> LedgerTransactionLineItems { get; set; }

        public virtual DbSet<JobPhase> JobPhases { get; set; }

        public virtual DbSet<Division> Divisions { get; set; }

        public virtual DbSet<PayGroup> PayGroups { get; set; }

        public virtual DbSet<ChangeOrder> ChangeOrders { get; set; }

        public virtual DbSet<PrimeChangeDetail> PrimeChangeDetails { get; set; }

        public virtual DbSet<BudgetAndSubChangeDetail> BudgetAndSubChangeDetails { get; set; }

        public virtual DbSet<ChangeOrderDetailCostCode> ChangeOrderDetailCostCodes { get; set; }

        public virtual DbSet<ChangeOrderPrimeDetailCostCode> ChangeOrderPrimeDetailCostCodes { get; set; }

        public virtual DbSet<PayrollPosition> PayrollPositions { get; set; }

        public virtual DbSet<Budget> Budgets { get; set; }

        public virtual DbSet<BudgetLineItem> BudgetLineItems { get; set; }

        public virtual DbSet<Subcontract> Subcontracts { get; set; }

        public virtual DbSet<SubcontractLineItem> SubcontractLineItems { get; set; }

        public virtual DbSet<PurchaseOrder> PurchaseOrders { get; set; }

        public virtual DbSet<PurchaseOrderLineItem> PurchaseOrderLineItems { get; set; }

        public virtual DbSet<Attachment> Attachments { get; set; }

        /// <summary>
        /// Every instance passes the same name to the base constructor, so all instances resolve to
        /// the same named database.
        /// </summary>
        public Sage100ContractorContext()
            : base("Sage100ContractorSdb")
        {
        }

        /// <summary>
        /// Entity Framework calls this once when it first builds the model, and these fluent
        /// settings take precedence over its mapping conventions.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // A line item may have no subaccount, and a subaccount has many line items with no
            // collection back to them. Without the cascade, deleting a subaccount never deletes
            // its line items.
            modelBuilder.Entity<LedgerTransactionLineItem>().HasOptional(n => n.Subaccount).WithMany()
                .WillCascadeOnDelete(false);

            var arinv = modelBuilder.Entity<ArInvoice>();
            // The property stays on the class but has no column, so its values are never saved or
            // loaded.
            arinv.Ignore(s => s.__JobRefId);
            // A required job gives the invoice a non-nullable job key, yet deleting a job never
            // deletes its AR invoices.
            arinv.HasRequired(a => a.Job).WithMany().WillCascadeOnDelete(false);

            var apInv = modelBuilder.Entity<ApInvoice>();
            apInv.Ignore(s => s.__VendorRefId);
            apInv.Ignore(s => s.__JobRefId);
            apInv.HasRequired(a => a.Vendor).WithMany().WillCascadeOnDelete(false);
            // Unlike AR invoices, an AP invoice may have no job, so its job key is nullable, while
            // its vendor key is required.
            apInv.HasOptional(a => a.Job).WithMany().WillCascadeOnDelete(false);
        }
    }
}
