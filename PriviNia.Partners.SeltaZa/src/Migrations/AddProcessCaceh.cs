/*
 * Reshapes the database schema through Entity Framework 6 code-first migration steps, with Up
 * applying the change and Down reversing it. Up creates three tables: two transaction tables with
 * near-identical columns, and a ProcessCaches table of per-process counters. It then swaps a
 * nullable LastDownloadDateUtc timestamp for a non-nullable Download flag on nine existing tables,
 * and drops ArInvoices. Down undoes each step of Up in reverse order, so any later edit to Up
 * needs a matching inverse in Down.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddProcessCaceh : DbMigration
    {
        /// <summary>
        /// The steps run in this order: create the new tables, add the Download columns, drop the
        /// old timestamp columns, then drop ArInvoices. Dropping a column or table discards the
        /// data it holds, and nothing here copies the old timestamps into the new flags.
        /// </summary>
        public override void Up()
        {
            // ServiceDbId is an identity primary key, so the database assigns it on insert. Amount
            // is decimal(18,2), so a value such as 12.345 is stored with only two decimal places.
            // EnvironmentId holds at most 3 characters and Message at most 300. JobServiceDbId is
            // a nullable int, and no foreign key is declared for it here.
            CreateTable(
                "dbo.EquipmentRevenueTransactions",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        TransactionDateUtc = c.DateTime(nullable: false),
                        EquipmentCode = c.String(),
                        RevenueCode = c.String(),
                        Description = c.String(),
                        JobNumber = c.String(),
                        PhaseCode = c.String(),
                        Quantity = c.Int(nullable: false),
                        CostType = c.String(),
                        Reference = c.String(),
                        Amount = c.Decimal(nullable: false, precision: 18, scale: 2),
                        IntacctRecordNumber = c.Int(nullable: false),
                        EnvironmentId = c.String(maxLength: 3),
                        Message = c.String(maxLength: 300),
                        PostingDateUtc = c.DateTime(nullable: false),
                        CreatedDateUtc = c.DateTime(nullable: false),
                        JobServiceDbId = c.Int(),
                        Download = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            // Shares the key, amount, environment, message, date and Download columns of the
            // equipment revenue table. It adds VendorCode and EmployeeCode and has no equipment,
            // revenue or quantity columns.
            CreateTable(
                "dbo.JobCostTransactions",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        TransactionDateUtc = c.DateTime(nullable: false),
                        JobNumber = c.String(),
                        PhaseCode = c.String(),
                        CostType = c.String(),
                        Description = c.String(),
                        Reference = c.String(),
                        Amount = c.Decimal(nullable: false, precision: 18, scale: 2),
                        VendorCode = c.String(),
                        EmployeeCode = c.String(),
                        IntacctRecordNumber = c.Int(nullable: false),
                        EnvironmentId = c.String(maxLength: 3),
                        Message = c.String(maxLength: 300),
                        PostingDateUtc = c.DateTime(nullable: false),
                        CreatedDateUtc = c.DateTime(nullable: false),
                        JobServiceDbId = c.Int(),
                        Download = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            // Holds one row of counters per named process, with an identity Id key and a ProcessId
            // column. All four counts are non-nullable ints, so every row needs a value for each
            // of them.
            CreateTable(
                "dbo.ProcessCaches",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ProcessId = c.Int(nullable: false),
                        Name = c.String(),
                        TotalCount = c.Int(nullable: false),
                        ProcessedCount = c.Int(nullable: false),
                        SuccessCount = c.Int(nullable: false),
                        ErrorCount = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // Each of the nine tables gets a non-nullable boolean column named Download.
            AddColumn("dbo.Categories", "Download", c => c.Boolean(nullable: false));
            AddColumn("dbo.Customers", "Download", c => c.Boolean(nullable: false));
            AddColumn("dbo.Employees", "Download", c => c.Boolean(nullable: false));
            AddColumn("dbo.Equipments", "Download", c => c.Boolean(nullable: false));
            AddColumn("dbo.JobPhases", "Download", c => c.Boolean(nullable: false));
            AddColumn("dbo.Jobs", "Download", c => c.Boolean(nullable: false));
            AddColumn("dbo.Manufacturers", "Download", c => c.Boolean(nullable: false));
            AddColumn("dbo.Models", "Download", c => c.Boolean(nullable: false));
            AddColumn("dbo.Vendors", "Download", c => c.Boolean(nullable: false));
            // Removes the nullable timestamp from the same nine tables that received Download. Any
            // stored values are lost.
            DropColumn("dbo.Categories", "LastDownloadDateUtc");
            DropColumn("dbo.Customers", "LastDownloadDateUtc");
            DropColumn("dbo.Employees", "LastDownloadDateUtc");
            DropColumn("dbo.Equipments", "LastDownloadDateUtc");
            DropColumn("dbo.JobPhases", "LastDownloadDateUtc");
            DropColumn("dbo.Jobs", "LastDownloadDateUtc");
            DropColumn("dbo.Manufacturers", "LastDownloadDateUtc");
            DropColumn("dbo.Models", "LastDownloadDateUtc");
            DropColumn("dbo.Vendors", "LastDownloadDateUtc");
            // Drops ArInvoices along with all of its rows.
            DropTable("dbo.ArInvoices");
        }
        
        /// <summary>
        /// Restores the previous schema in the reverse order of Up. Structure comes back, but data
        /// dropped by Up does not: the recreated ArInvoices table starts empty, and the restored
        /// LastDownloadDateUtc columns start out null.
        /// </summary>
        public override void Down()
        {
            // Recreates ArInvoices with the column set it had before Up dropped it, including its
            // own nullable LastDownloadDateUtc column.
            CreateTable(
                "dbo.ArInvoices",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        EnvironmentId = c.String(maxLength: 3),
                        InvoiceDateUtc = c.DateTime(nullable: false),
                        InvoiceId = c.String(),
                        Description = c.String(),
                        Memo = c.String(),
                        Total = c.Decimal(nullable: false, precision: 18, scale: 2),
                        ExternalId = c.String(),
                        CustomerId = c.String(),
                        IntacctRecordNumber = c.Int(nullable: false),
                        Message = c.String(maxLength: 300),
                        PostingDateUtc = c.DateTime(nullable: false),
                        CreatedDateUtc = c.DateTime(nullable: false),
                        JobServiceDbId = c.Int(),
                        LastDownloadDateUtc = c.DateTime(),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            // Adds LastDownloadDateUtc back as nullable, which matches what Up dropped and lets
            // the column be added to tables that already have rows.
            AddColumn("dbo.Vendors", "LastDownloadDateUtc", c => c.DateTime());
            AddColumn("dbo.Models", "LastDownloadDateUtc", c => c.DateTime());
            AddColumn("dbo.Manufacturers", "LastDownloadDateUtc", c => c.DateTime());
            AddColumn("dbo.Jobs", "LastDownloadDateUtc", c => c.DateTime());
            AddColumn("dbo.JobPhases", "LastDownloadDateUtc", c => c.DateTime());
            AddColumn("dbo.Equipments", "LastDownloadDateUtc", c => c.DateTime());
            AddColumn("dbo.Employees", "LastDownloadDateUtc", c => c.DateTime());
            AddColumn("dbo.Customers", "LastDownloadDateUtc", c => c.DateTime());
            AddColumn("dbo.Categories", "LastDownloadDateUtc", c => c.DateTime());
            // Removes the Download flags that Up added, so their values are lost.
            DropColumn("dbo.Vendors", "Download");
            DropColumn("dbo.Models", "Download");
            DropColumn("dbo.Manufacturers", "Download");
            DropColumn("dbo.Jobs", "Download");
            DropColumn("dbo.JobPhases", "Download");
            DropColumn("dbo.Equipments", "Download");
            DropColumn("dbo.Employees", "Download");
            DropColumn("dbo.Customers", "Download");
            DropColumn("dbo.Categories", "Download");
            // Drops the three tables in the reverse of the order in which Up created them,
            // discarding all their rows.
            DropTable("dbo.ProcessCaches");
            DropTable("dbo.JobCostTransactions");
            DropTable("dbo.EquipmentRevenueTransactions");
        }
    }
}
