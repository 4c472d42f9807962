/*
 * Adds a non-nullable boolean column named Deleted, defaulting to false, to 51 tables in the dbo
 * schema, and removes the same columns when the migration is rolled back. Entity Framework 6 calls
 * Up when the database is moved forward past this migration and Down when it is moved back before
 * it. The companion partial class supplies the migration Id that EF records in its history table
 * to decide which of the two is needed. Up and Down name the same 51 tables, with Down listing
 * them in exact reverse order. Each step touches only its own table, so no state is shared between
 * the calls.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddDeletedFlag : DbMigration
    {
        /// <summary>
        /// Every AddColumn here uses the same builder lambda, so all 51 new columns have identical
        /// shape. Changing the type or default for one table means editing only its line, and the
        /// matching DropColumn in Down stays valid as long as the table and column names are
        /// unchanged.
        /// </summary>
        public override void Up()
        {
            // defaultValue: false is what lets nullable: false work on tables that already hold
            // rows, because the database fills the new column with false for each existing row. On
            // SQL Server, a NOT NULL column with no default cannot be added to a non-empty table.
            // Rows inserted later without a value for Deleted also get false.
            AddColumn("dbo.ApInvoiceDetails", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.ApInvoiceHeaders", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.ApInvoices", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.Categories", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.CheckHistories", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.CompanyInformations", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.CostCenters", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.CostTypes", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.CrContacts", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.Customers", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.EmployeeImages", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.Employees", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            // Table names are passed through verbatim as dbo-qualified strings. A name that does
            // not match an existing table makes the migration fail at this call rather than being
            // skipped.
            AddColumn("dbo.EmployeeMC3", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.PrDepartments", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.SupervisorEmployees", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.Unions", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.WageClasses", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.EmployeeOnBoards", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.EmployeeLastEntries", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.EquipmentCostCategories", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.EquipmentRevenueTransactions", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.Equipments", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.EquipmentTypes", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.GlDepartments", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.Locations", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.GLTrans", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.GlAccountMasters", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.JobCostTransactions", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.JobPhases", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.Jobs", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.JobRequisitions", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.Manufacturers", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.Models", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.PackingListDetails", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.PackingListHeaders", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.PaControlFiles", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.PayCycleCalendars", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.PoDetails", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.PoHeaders", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.PoReceivingHistories", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.PrEmpUserDefinedFields", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.PreTimeCardImports", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.PreTimeCards", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.ScaleTickets", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.ServiceContracts", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.Vendors", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.WorkOrderAddresses", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.WorkOrderGlDepartments", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.WorkOrderNotes", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            AddColumn("dbo.WorkOrders", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
            // The 51 AddColumn calls must stay paired one-to-one with the DropColumn calls in
            // Down. A table added here without a matching drop would keep its column after a
            // rollback, and running Up again would then fail because the column already exists.
            AddColumn("dbo.WoSitesUserDefinedFields", "Deleted", c => c.Boolean(nullable: false, defaultValue: false));
        }
        
        /// <summary>
        /// Dropping the columns discards whatever Deleted values the rows held. After a rollback
        /// followed by another Up, every row starts over at false because of the default set in Up.
        /// </summary>
        public override void Down()
        {
            // Drops run in the reverse of Up's order, from WoSitesUserDefinedFields back to
            // ApInvoiceDetails. No column here depends on another, so this order is not required,
            // but keeping the mirror makes it easy to check each line against its AddColumn.
            DropColumn("dbo.WoSitesUserDefinedFields", "Deleted");
            DropColumn("dbo.WorkOrders", "Deleted");
            DropColumn("dbo.WorkOrderNotes", "Deleted");
            DropColumn("dbo.WorkOrderGlDepartments", "Deleted");
            DropColumn("dbo.WorkOrderAddresses", "Deleted");
            DropColumn("dbo.Vendors", "Deleted");
            DropColumn("dbo.ServiceContracts", "Deleted");
            DropColumn("dbo.ScaleTickets", "Deleted");
            DropColumn("dbo.PreTimeCards", "Deleted");
            DropColumn("dbo.PreTimeCardImports", "Deleted");
            DropColumn("dbo.PrEmpUserDefinedFields", "Deleted");
            DropColumn("dbo.PoReceivingHistories", "Deleted");
            DropColumn("dbo.PoHeaders", "Deleted");
            DropColumn("dbo.PoDetails", "Deleted");
            DropColumn("dbo.PayCycleCalendars", "Deleted");
            DropColumn("dbo.PaControlFiles", "Deleted");
            DropColumn("dbo.PackingListHeaders", "Deleted");
            DropColumn("dbo.PackingListDetails", "Deleted");
            DropColumn("dbo.Models", "Deleted");
            DropColumn("dbo.Manufacturers", "Deleted");
            DropColumn("dbo.JobRequisitions", "Deleted");
            DropColumn("dbo.Jobs", "Deleted");
            DropColumn("dbo.JobPhases", "Deleted");
            DropColumn("dbo.JobCostTransactions", "Deleted");
            DropColumn("dbo.GlAccountMasters", "Deleted");
            DropColumn("dbo.GLTrans", "Deleted");
            DropColumn("dbo.Locations", "Deleted");
            DropColumn("dbo.GlDepartments", "Deleted");
            DropColumn("dbo.EquipmentTypes", "Deleted");
            DropColumn("dbo.Equipments", "Deleted");
            DropColumn("dbo.EquipmentRevenueTransactions", "Deleted");
            DropColumn("dbo.EquipmentCostCategories", "Deleted");
            DropColumn("dbo.EmployeeLastEntries", "Deleted");
            DropColumn("dbo.EmployeeOnBoards", "Deleted");
            DropColumn("dbo.WageClasses", "Deleted");
            DropColumn("dbo.Unions", "Deleted");
            DropColumn("dbo.SupervisorEmployees", "Deleted");
            DropColumn("dbo.PrDepartments", "Deleted");
            DropColumn("dbo.EmployeeMC3", "Deleted");
            DropColumn("dbo.Employees", "Deleted");
            DropColumn("dbo.EmployeeImages", "Deleted");
            DropColumn("dbo.Customers", "Deleted");
            DropColumn("dbo.CrContacts", "Deleted");
            DropColumn("dbo.CostTypes", "Deleted");
            DropColumn("dbo.CostCenters", "Deleted");
            DropColumn("dbo.CompanyInformations", "Deleted");
            DropColumn("dbo.CheckHistories", "Deleted");
            DropColumn("dbo.Categories", "Deleted");
            DropColumn("dbo.ApInvoices", "Deleted");
            DropColumn("dbo.ApInvoiceHeaders", "Deleted");
            // After this last drop, all 51 tables are back to their shape before the migration. EF
            // then removes this migration's Id from its history table, so Up can be applied again
            // later.
            DropColumn("dbo.ApInvoiceDetails", "Deleted");
        }
    }
}
