/*
 * Creates and removes the dbo.TimeEntries table as an Entity Framework 6 code-first migration. Up
 * builds the table with an identity key, four foreign keys and their indexes, and Down undoes
 * those steps in reverse order. The partial declaration implementing IMigrationMetadata supplies
 * this migration's Id and the target model, which it reads from resources.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddTimeEntries : DbMigration
    {
        /// <summary>
        /// Runs when the migration is applied. The whole table shape is defined in one CreateTable
        /// call, chained with the primary key, foreign keys and indexes.
        /// </summary>
        public override void Up()
        {
            // Columns declared without nullable: false, such as c.Decimal() or c.Int(), allow
            // nulls, and c.String() without maxLength has no length cap. Only the EmployeeId
            // foreign key cascades: deleting an Employees row also deletes its time entries. A
            // Jobs, JobPhases or Phases row that time entries still reference cannot be deleted.
            CreateTable(
                "dbo.TimeEntries",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        ActualBillTotalHours = c.Decimal(nullable: false, precision: 18, storeType: "money"),
                        ActualCraftTotalHours = c.Decimal(nullable: false, precision: 18, storeType: "money"),
                        ActualCraftTotalUnits = c.Decimal(),
                        CalculatedOTSeq = c.Decimal(),
                        CheckCopyCount = c.Decimal(),
                        CheckDesc = c.String(maxLength: 30),
                        CheckWages = c.Decimal(nullable: false),
                        CraftTradeYearCode = c.String(maxLength: 2),
                        EmployeeId = c.Int(nullable: false),
                        EmployeeTraveling = c.String(maxLength: 1),
                        InsuranceCode = c.Int(nullable: false),
                        InsuranceState = c.String(),
                        InvoiceId = c.String(),
                        IsJobCostMark = c.String(maxLength: 1),
                        IsOKForPR = c.String(maxLength: 1),
                        IsOKForPurge = c.String(maxLength: 1),
                        IsPosted = c.String(maxLength: 1),
                        IsUnion = c.String(maxLength: 1),
                        IsUpdateCert = c.String(maxLength: 1),
                        JobId = c.Int(nullable: false),
                        JobPhaseId = c.Int(nullable: false),
                        LineDescription = c.String(nullable: false, maxLength: 100),
                        OffsetPRCo = c.Int(),
                        PayPeriodEndDate = c.DateTime(nullable: false),
                        PhaseId = c.Int(nullable: false),
                        PostedDate = c.DateTime(nullable: false),
                        PosterBegin = c.DateTime(),
                        PosterEnd = c.DateTime(),
                        PREmployee = c.Int(),
                        PRGroup = c.Int(),
                        PRTransactionDate = c.DateTime(),
                        PRTransactionSeq = c.Int(),
                        PRTransactionType = c.String(),
                        RecordId = c.Long(),
                    })
                .PrimaryKey(t => t.ServiceDbId)
                .ForeignKey("dbo.Employees", t => t.EmployeeId, cascadeDelete: true)
                .ForeignKey("dbo.Jobs", t => t.JobId)
                .ForeignKey("dbo.JobPhases", t => t.JobPhaseId)
                .ForeignKey("dbo.Phases", t => t.PhaseId)
                .Index(t => t.EmployeeId)
                .Index(t => t.JobId)
                .Index(t => t.PhaseId)
                .Index(t => t.JobPhaseId);
            
        }
        
        /// <summary>
        /// Reverts Up. Foreign keys go first, then the four indexes, and last the table, which
        /// returns the schema to its state before this migration.
        /// </summary>
        public override void Down()
        {
            DropForeignKey("dbo.TimeEntries", "PhaseId", "dbo.Phases");
            DropForeignKey("dbo.TimeEntries", "JobPhaseId", "dbo.JobPhases");
            DropForeignKey("dbo.TimeEntries", "JobId", "dbo.Jobs");
            DropForeignKey("dbo.TimeEntries", "EmployeeId", "dbo.Employees");
            // Each index is named by its single column, so these match the four indexes Up
            // created.
            DropIndex("dbo.TimeEntries", new[] { "JobPhaseId" });
            DropIndex("dbo.TimeEntries", new[] { "PhaseId" });
            DropIndex("dbo.TimeEntries", new[] { "JobId" });
            DropIndex("dbo.TimeEntries", new[] { "EmployeeId" });
            // Dropping the table discards every stored time entry. Running Up again recreates the
            // table empty.
            DropTable("dbo.TimeEntries");
        }
    }
}
