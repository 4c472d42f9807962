/*
 * Creates a CostTypes table keyed by an identity integer and adds a nullable string JobType column
 * to Jobs; Down reverses both.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddJobTypeColumnAndCostTypeTable : DbMigration
    {
        public override void Up()
        {
            // Only ServiceDbId and IsTaxable are non-nullable, and the database generates
            // ServiceDbId on each insert.
            CreateTable(
                "dbo.CostTypes",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        CostTypeId = c.String(),
                        Description = c.String(),
                        Category = c.String(),
                        GlNumber = c.String(),
                        IsTaxable = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            AddColumn("dbo.Jobs", "JobType", c => c.String());
        }
        
        public override void Down()
        {
            // Down undoes Up's steps in reverse order, so the column drop comes before the table
            // drop; data in both is lost.
            DropColumn("dbo.Jobs", "JobType");
            DropTable("dbo.CostTypes");
        }
    }
}
