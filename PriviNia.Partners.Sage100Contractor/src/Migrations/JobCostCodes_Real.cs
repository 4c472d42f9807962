/*
 * Entity Framework migration that creates the JobCostCodes table, keyed by a database-generated
 * ServiceDbId and linked to Jobs through a nullable, indexed Job_ServiceDbId column. Down undoes
 * this by dropping the constraint, then the index, then the table.
 */
namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class JobCostCodes_Real : DbMigration
    {
        public override void Up()
        {
            // ServiceDbId is the identity primary key, while Id is a separate non-null integer the
            // database does not generate. The nullable integers ActivityId, CostTypeId and
            // Job_ServiceDbId let rows exist without those links. UserId1 is capped at 128
            // characters but UserId2 has no length limit.
            CreateTable(
                "dbo.JobCostCodes",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        Id = c.Int(nullable: false),
                        CostCode = c.String(),
                        Description = c.String(),
                        UnitOfMeasurement = c.String(),
                        RelievesLabor = c.Boolean(nullable: false),
                        ActivityId = c.Int(),
                        Status = c.Int(nullable: false),
                        LastMaintained = c.DateTime(nullable: false),
                        Created = c.DateTime(nullable: false),
                        CostTypeId = c.Int(),
                        UserId1 = c.String(maxLength: 128),
                        BillableCostCode = c.Boolean(nullable: false),
                        UserId2 = c.String(),
                        Job_ServiceDbId = c.Int(),
                    })
                .PrimaryKey(t => t.ServiceDbId)
                .ForeignKey("dbo.Jobs", t => t.Job_ServiceDbId)
                .Index(t => t.Job_ServiceDbId);
            
        }
        
        public override void Down()
        {
            // The foreign key and the index both depend on Job_ServiceDbId, so they are removed
            // before the table, mirroring Up in reverse.
            DropForeignKey("dbo.JobCostCodes", "Job_ServiceDbId", "dbo.Jobs");
            DropIndex("dbo.JobCostCodes", new[] { "Job_ServiceDbId" });
            DropTable("dbo.JobCostCodes");
        }
    }
}
