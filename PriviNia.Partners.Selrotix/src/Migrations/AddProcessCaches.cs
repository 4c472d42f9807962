/*
 * Entity Framework 6 code migration that creates the dbo.ProcessCaches table and adds a string
 * column MaterialCategoryNumber to dbo.Materials. Down removes both, in the reverse order of Up.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddProcessCaches : DbMigration
    {
        public override void Up()
        {
            // Id is an identity primary key; every count, StartTimeUtc and Sweep are non-nullable,
            // while ModelType and ModelJson are left nullable.
            CreateTable(
                "dbo.ProcessCaches",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        OrganizationId = c.Int(nullable: false),
                        CyclesToProcess = c.Int(nullable: false),
                        ModelType = c.String(),
                        ModelJson = c.String(),
                        CyclesProcessed = c.Int(nullable: false),
                        CyclesProcessError = c.Int(nullable: false),
                        CyclesProcessedWithError = c.Int(nullable: false),
                        StartTimeUtc = c.DateTime(nullable: false),
                        Sweep = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            AddColumn("dbo.Materials", "MaterialCategoryNumber", c => c.String());
        }
        
        public override void Down()
        {
            // The column is dropped first and the table last, mirroring Up in reverse, so each
            // step undoes the most recent change.
            DropColumn("dbo.Materials", "MaterialCategoryNumber");
            DropTable("dbo.ProcessCaches");
        }
    }
}
