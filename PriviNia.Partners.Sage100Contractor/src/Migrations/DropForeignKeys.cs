/*
 * Removes foreign key constraints between tables of the dbo schema in a SQL Server database. Up
 * queues one ALTER TABLE ... DROP CONSTRAINT statement per constraint through DbMigration.Sql, and
 * the statements run when Entity Framework applies the migration, not while Up itself executes.
 * The partial class joins the generated metadata above, whose Id orders this migration among the
 * others and whose Target resource carries the model snapshot. Only the constraints go; tables,
 * key columns and stored values stay as they were.
 */
namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using PriviNia.Partners.Sage100Contractor.Database;
    using System.Data.Entity.Migrations;
    
    public partial class DropForeignKeys : DbMigration
    {
        /// <summary>
        /// Each statement names its constraint exactly and has no existence check, so every named
        /// constraint must be present on the given table, or SQL Server raises an error for that
        /// statement. The drops do not depend on one another, since each removes only a constraint
        /// on a child table and no parent table is touched.
        /// </summary>
        public override void Up()
        {
            // After this drop, an ApInvoiceLineItems row may hold an ApInvoice_ServiceDbId value
            // that matches no ApInvoices row, and SQL Server will accept it.
            Sql("ALTER TABLE dbo.ApInvoiceLineItems DROP CONSTRAINT [FK_dbo.ApInvoiceLineItems_dbo.ApInvoices_ApInvoice_ServiceDbId]");
            Sql("ALTER TABLE dbo.ApPayments DROP CONSTRAINT [FK_dbo.ApPayments_dbo.ApInvoices_ApInvoiceSdbId]");
            Sql("ALTER TABLE dbo.ApPayments DROP CONSTRAINT [FK_dbo.ApPayments_dbo.ApPaymentHeaders_ApPaymentHeaderSdbId]");
            Sql("ALTER TABLE dbo.ArInvoiceLines DROP CONSTRAINT [FK_dbo.ArInvoiceLines_dbo.ArInvoices_ArInvoice_Id]");
            Sql("ALTER TABLE dbo.ArPayments DROP CONSTRAINT [FK_dbo.ArPayments_dbo.ArInvoices_ArInvoiceSdbId]");
            // This is a second constraint dropped on dbo.ArInvoiceLines, beside the one dropped
            // two lines above. SQL Server looks it up by the exact name given, which does not have
            // to match the table's current name.
            Sql("ALTER TABLE dbo.ArInvoiceLines DROP CONSTRAINT [FK_dbo.SageARInvoiceLines_dbo.SageARInvoices_ARInvoice_Id]");
            // The constraint name, including its SbdId ending, must match the stored name
            // character for character.
            Sql("ALTER TABLE dbo.ArPayments DROP CONSTRAINT [FK_dbo.ArPayments_dbo.ArPaymentHeaders_ArPaymentHeaderSbdId]");
            Sql("ALTER TABLE dbo.BudgetAndSubChangeDetails DROP CONSTRAINT [FK_dbo.BudgetAndSubChangeDetails_dbo.ChangeOrders_SdbChangeOrderId]");
            Sql("ALTER TABLE dbo.PrimeChangeDetails DROP CONSTRAINT [FK_dbo.PrimeChangeDetails_dbo.ChangeOrders_SdbChangeOrderId]");
            // Example: with this constraint gone, deleting a Clients row that Jobs rows still
            // reference is no longer blocked. Those Jobs rows keep their ClientRef_ServiceId
            // values.
            Sql("ALTER TABLE dbo.Jobs DROP CONSTRAINT [FK_dbo.Jobs_dbo.Clients_ClientRef_ServiceId]");
            Sql("ALTER TABLE dbo.ApInvoiceLineItems DROP CONSTRAINT [FK_dbo.ApInvoiceLineItems_dbo.CostCodes_CostCode_ServiceDbId]");
            Sql("ALTER TABLE dbo.PurchaseOrderLineItems DROP CONSTRAINT [FK_dbo.PurchaseOrderLineItems_dbo.CostCodes_CostCodeSdbId]");
            Sql("ALTER TABLE dbo.SubcontractLineItems DROP CONSTRAINT [FK_dbo.SubcontractLineItems_dbo.CostCodes_CostCodeSdbId]");
            Sql("ALTER TABLE dbo.ApInvoiceLineItems DROP CONSTRAINT [FK_dbo.ApInvoiceLineItems_dbo.CostTypes_CostType_ServiceDbId]");
            Sql("ALTER TABLE dbo.PurchaseOrderLineItems DROP CONSTRAINT [FK_dbo.PurchaseOrderLineItems_dbo.CostTypes_CostTypeSdbId]");
            Sql("ALTER TABLE dbo.SubcontractLineItems DROP CONSTRAINT [FK_dbo.SubcontractLineItems_dbo.CostTypes_CostTypeSdbId]");
            Sql("ALTER TABLE dbo.CostCodes DROP CONSTRAINT [FK_dbo.CostCodes_dbo.Divisions_CostDivisionRef_ServiceId]");
            Sql("ALTER TABLE dbo.Subcontracts DROP CONSTRAINT [FK_dbo.Subcontracts_dbo.Divisions_DivisionSdbId]");
            Sql("ALTER TABLE dbo.Clients DROP CONSTRAINT [FK_dbo.Clients_dbo.Employees_SalespersonRef_ServiceId]");
            Sql("ALTER TABLE dbo.Locations DROP CONSTRAINT [FK_dbo.Locations_dbo.Employees_EmployeeSdbId]");
            // PurchaseOrders.Status, and Subcontracts.Status on the next line, are no longer
            // checked against the rows of their Enum_ lookup tables.
            Sql("ALTER TABLE dbo.PurchaseOrders DROP CONSTRAINT [FK_dbo.PurchaseOrders_dbo.Enum_PurchaseOrderStatus_Status]");
            Sql("ALTER TABLE dbo.Subcontracts DROP CONSTRAINT [FK_dbo.Subcontracts_dbo.Enum_SubcontractStatus_Status]");
            Sql("ALTER TABLE dbo.PurchaseOrders DROP CONSTRAINT [FK_dbo.PurchaseOrders_dbo.Equipments_EquipmentSdbId]");
            Sql("ALTER TABLE dbo.PurchaseOrders DROP CONSTRAINT [FK_dbo.PurchaseOrders_dbo.JobPhases_JobPhaseSdbId]");
            Sql("ALTER TABLE dbo.Subcontracts DROP CONSTRAINT [FK_dbo.Subcontracts_dbo.JobPhases_JobPhaseSdbId]");
            Sql("ALTER TABLE dbo.ApInvoices DROP CONSTRAINT [FK_dbo.ApInvoices_dbo.Jobs_JobSdbId]");
            Sql("ALTER TABLE dbo.ArInvoices DROP CONSTRAINT [FK_dbo.ArInvoices_dbo.Jobs_JobSdbId]");
            // The Job_ServiceDbId links from the change order cost code tables, JobCostCodes and
            // JobPhases back to Jobs are dropped in turn, one statement per child table.
            Sql("ALTER TABLE dbo.ChangeOrderDetailCostCodes DROP CONSTRAINT [FK_dbo.ChangeOrderDetailCostCodes_dbo.Jobs_Job_ServiceDbId]");
            Sql("ALTER TABLE dbo.ChangeOrderPrimeDetailCostCodes DROP CONSTRAINT [FK_dbo.ChangeOrderPrimeDetailCostCodes_dbo.Jobs_Job_ServiceDbId]");
            Sql("ALTER TABLE dbo.JobCostCodes DROP CONSTRAINT [FK_dbo.JobCostCodes_dbo.Jobs_Job_ServiceDbId]");
            Sql("ALTER TABLE dbo.JobPhases DROP CONSTRAINT [FK_dbo.JobPhases_dbo.Jobs_Job_ServiceDbId]");
            Sql("ALTER TABLE dbo.PurchaseOrders DROP CONSTRAINT [FK_dbo.PurchaseOrders_dbo.Jobs_JobSdbId]");
            Sql("ALTER TABLE dbo.Subcontracts DROP CONSTRAINT [FK_dbo.Subcontracts_dbo.Jobs_JobSdbId]");
            Sql("ALTER TABLE dbo.ApPayments DROP CONSTRAINT [FK_dbo.ApPayments_dbo.LedgerAccounts_LedgerAccountSdbId]");
            Sql("ALTER TABLE dbo.ArPayments DROP CONSTRAINT [FK_dbo.ArPayments_dbo.LedgerAccounts_LedgerAccountSdbId]");
            Sql("ALTER TABLE dbo.LedgerTransactionLineItems DROP CONSTRAINT [FK_dbo.LedgerTransactionLineItems_dbo.LedgerAccounts_Account_Id]");
            Sql("ALTER TABLE dbo.PurchaseOrderLineItems DROP CONSTRAINT [FK_dbo.PurchaseOrderLineItems_dbo.LedgerAccounts_LedgerAccountSdbId]");
            Sql("ALTER TABLE dbo.ApPayments DROP CONSTRAINT [FK_dbo.ApPayments_dbo.LedgerSubaccounts_LedgerSubaccountSdbId]");
            Sql("ALTER TABLE dbo.ArPayments DROP CONSTRAINT [FK_dbo.ArPayments_dbo.LedgerSubaccounts_LedgerSubaccountSdbId]");
            Sql("ALTER TABLE dbo.LedgerTransactionLineItems DROP CONSTRAINT [FK_dbo.LedgerTransactionLineItems_dbo.LedgerSubaccounts_Subaccount_Id]");
            Sql("ALTER TABLE dbo.PurchaseOrderLineItems DROP CONSTRAINT [FK_dbo.PurchaseOrderLineItems_dbo.LedgerSubaccounts_LedgerSubaccountSdbId]");
            // This is the third and last drop on LedgerTransactionLineItems. Once it runs, that
            // table has no remaining links to its ledger account, subaccount or transaction
            // parent.
            Sql("ALTER TABLE dbo.LedgerTransactionLineItems DROP CONSTRAINT [FK_dbo.LedgerTransactionLineItems_dbo.LedgerTransactions_LedgerTransaction_Id]");
            Sql("ALTER TABLE dbo.PurchaseOrderLineItems DROP CONSTRAINT [FK_dbo.PurchaseOrderLineItems_dbo.Locations_InventoryLocationSdbId]");
            Sql("ALTER TABLE dbo.PurchaseOrderLineItems DROP CONSTRAINT [FK_dbo.PurchaseOrderLineItems_dbo.PurchaseOrders_PurchaseOrderSdbId]");
            Sql("ALTER TABLE dbo.SubcontractLineItems DROP CONSTRAINT [FK_dbo.SubcontractLineItems_dbo.Subcontracts_SubcontractSdbId]");
            Sql("ALTER TABLE dbo.ArInvoices DROP CONSTRAINT [FK_dbo.ArInvoices_dbo.TaxDistricts_TaxDistrictSdbId]");
            Sql("ALTER TABLE dbo.Jobs DROP CONSTRAINT [FK_dbo.Jobs_dbo.TaxDistricts_SalesTaxDistrictRef_ServiceId]");
            Sql("ALTER TABLE dbo.PurchaseOrders DROP CONSTRAINT [FK_dbo.PurchaseOrders_dbo.TaxDistricts_TaxDistrictSdbId]");
            Sql("ALTER TABLE dbo.Subcontracts DROP CONSTRAINT [FK_dbo.Subcontracts_dbo.TaxDistricts_TaxDistrictSdbId]");
            Sql("ALTER TABLE dbo.ApInvoices DROP CONSTRAINT [FK_dbo.ApInvoices_dbo.Vendors_VendorSdbId]");
            Sql("ALTER TABLE dbo.ApPayments DROP CONSTRAINT [FK_dbo.ApPayments_dbo.Vendors_VendorSdbId]");
            Sql("ALTER TABLE dbo.PurchaseOrders DROP CONSTRAINT [FK_dbo.PurchaseOrders_dbo.Vendors_VendorSdbId]");
            // After this final statement, no constraint dropped here will reject inserts, updates
            // or deletes. Consistency of the Sdb, ServiceDbId and ServiceId keys across these
            // tables now depends on the code that writes them.
            Sql("ALTER TABLE dbo.Subcontracts DROP CONSTRAINT [FK_dbo.Subcontracts_dbo.Vendors_VendorSdbId]");
        }
        
        /// <summary>
        /// Down contains no operations. Migrating back past this migration therefore does not
        /// recreate any of the dropped constraints.
        /// </summary>
        public override void Down()
        {
        }
    }
}
