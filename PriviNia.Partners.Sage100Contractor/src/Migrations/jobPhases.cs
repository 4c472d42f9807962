/*
 * Creates the dbo.JobPhases table, where each row may point to a row in dbo.Jobs, and on rollback
 * removes that link, its index and the table.
 */
namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class jobPhases : DbMigration
    {
        public override void Up()
        {
            // ServiceDbId is an identity key. The decimal columns hold 18 digits with 2 after the
            // point, so a forecast of 1234.5 is stored as 1234.50. Job_ServiceDbId is nullable, so
            // a phase can exist without a job.
            CreateTable(
                "dbo.JobPhases",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        PhaseCode = c.String(),
                        PhaseName = c.String(),
                        FinishedClasses = c.String(),
                        ForecastQuantity = c.Decimal(nullable: false, precision: 18, scale: 2),
                        ForecastAmount = c.Decimal(nullable: false, precision: 18, scale: 2),
                        RetainagePercent = c.Int(nullable: false),
                        PayType = c.Int(nullable: false),
                        ProjectedStartDate = c.DateTime(nullable: false),
                        EstimatedEndDate = c.DateTime(nullable: false),
                        EstimatedStartDate = c.Int(nullable: false),
                        Classifications = c.String(maxLength: 128),
                        Taxable = c.Boolean(nullable: false),
                        QuantityUnit = c.String(),
                        Deleted = c.Boolean(nullable: false),
                        Job_ServiceDbId = c.Int(),
                    })
                .PrimaryKey(t => t.ServiceDbId)
                .ForeignKey("dbo.Jobs", t => t.Job_ServiceDbId)
                .Index(t => t.Job_ServiceDbId);
            
        }
        
        public override void Down()
        {
            // The steps undo Up in reverse order: first the constraint, then the index on the
            // foreign-key column, then the table.
            DropForeignKey("dbo.JobPhases", "Job_ServiceDbId", "dbo.Jobs");
            DropIndex("dbo.JobPhases", new[] { "Job_ServiceDbId" });
            DropTable("dbo.JobPhases");
        }
    }
}
