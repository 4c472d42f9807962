/*
 * Makes the vendor compliance and vendor insurance policy references on subcontract rows optional.
 * Each column has its key and index removed, is altered to a nullable int, and then gets both
 * back; Down runs the same cycle to restore non-nullable columns with cascading deletes.
 */
namespace PriviNia.Partners.Sage300Cre.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class NullableVendorInsOnSubcontractInc : DbMigration
    {
        public override void Up()
        {
            // Key and index are dropped first because SQL Server will not alter a column that an
            // index or constraint depends on.
            DropForeignKey("dbo.SubcontractVendorCompliances", "VendorComplianceSdbId", "dbo.VendorCompliances");
            DropForeignKey("dbo.SubcontractVendorInsurancePolicies", "VendorInsurancePolicySdbId", "dbo.VendorInsurancePolicies");
            DropIndex("dbo.SubcontractVendorCompliances", new[] { "VendorComplianceSdbId" });
            DropIndex("dbo.SubcontractVendorInsurancePolicies", new[] { "VendorInsurancePolicySdbId" });
            AlterColumn("dbo.SubcontractVendorCompliances", "VendorComplianceSdbId", c => c.Int());
            AlterColumn("dbo.SubcontractVendorInsurancePolicies", "VendorInsurancePolicySdbId", c => c.Int());
            CreateIndex("dbo.SubcontractVendorCompliances", "VendorComplianceSdbId");
            CreateIndex("dbo.SubcontractVendorInsurancePolicies", "VendorInsurancePolicySdbId");
            // These keys omit cascadeDelete, so deleting a vendor compliance or policy that a
            // subcontract row still references is refused instead of removing that row.
            AddForeignKey("dbo.SubcontractVendorCompliances", "VendorComplianceSdbId", "dbo.VendorCompliances", "ServiceDbId");
            AddForeignKey("dbo.SubcontractVendorInsurancePolicies", "VendorInsurancePolicySdbId", "dbo.VendorInsurancePolicies", "ServiceDbId");
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.SubcontractVendorInsurancePolicies", "VendorInsurancePolicySdbId", "dbo.VendorInsurancePolicies");
            DropForeignKey("dbo.SubcontractVendorCompliances", "VendorComplianceSdbId", "dbo.VendorCompliances");
            DropIndex("dbo.SubcontractVendorInsurancePolicies", new[] { "VendorInsurancePolicySdbId" });
            DropIndex("dbo.SubcontractVendorCompliances", new[] { "VendorComplianceSdbId" });
            // Making the columns non-nullable again fails while any row still holds null in them.
            AlterColumn("dbo.SubcontractVendorInsurancePolicies", "VendorInsurancePolicySdbId", c => c.Int(nullable: false));
            AlterColumn("dbo.SubcontractVendorCompliances", "VendorComplianceSdbId", c => c.Int(nullable: false));
            CreateIndex("dbo.SubcontractVendorInsurancePolicies", "VendorInsurancePolicySdbId");
            CreateIndex("dbo.SubcontractVendorCompliances", "VendorComplianceSdbId");
            // Restores cascading deletes on both keys.
            AddForeignKey("dbo.SubcontractVendorInsurancePolicies", "VendorInsurancePolicySdbId", "dbo.VendorInsurancePolicies", "ServiceDbId", cascadeDelete: true);
            AddForeignKey("dbo.SubcontractVendorCompliances", "VendorComplianceSdbId", "dbo.VendorCompliances", "ServiceDbId", cascadeDelete: true);
        }
    }
}
