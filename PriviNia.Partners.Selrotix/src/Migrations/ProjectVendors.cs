/*
 * Entity Framework migration that adds a ProjectVendors table linking vendors to jobs within an
 * organization, and removes it again on rollback; Down reverses Up step by step.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ProjectVendors : DbMigration
    {
        public override void Up()
        {
            // ServiceDbId is the identity key and StatusFlag is the only nullable column; cascade
            // delete removes linking rows when their Job or Vendor row is deleted.
            CreateTable(
                "dbo.ProjectVendors",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        OrganizationId = c.Int(nullable: false),
                        SdbVendorId = c.Int(nullable: false),
                        SdbJobId = c.Int(nullable: false),
                        CreatedOn = c.DateTime(nullable: false),
                        ModifiedOn = c.DateTime(nullable: false),
                        StatusFlag = c.Int(),
                    })
                .PrimaryKey(t => t.ServiceDbId)
                .ForeignKey("dbo.Jobs", t => t.SdbJobId, cascadeDelete: true)
                .ForeignKey("dbo.Vendors", t => t.SdbVendorId, cascadeDelete: true)
                .Index(t => new { t.OrganizationId, t.SdbVendorId, t.SdbJobId }, name: "IX_VPRecordConstraint");
        }
        
        public override void Down()
        {
            // Constraints and the index go first, in reverse of Up, so that DropTable runs last.
            DropForeignKey("dbo.ProjectVendors", "SdbVendorId", "dbo.Vendors");
            DropForeignKey("dbo.ProjectVendors", "SdbJobId", "dbo.Jobs");
            DropIndex("dbo.ProjectVendors", "IX_VPRecordConstraint");
            DropTable("dbo.ProjectVendors");
        }
    }
}
