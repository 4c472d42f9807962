/*
 * Gives master commitments an optional insurance set text column and an optional link to a vendor
 * insurance coverage row; Down removes both.
 */
namespace PriviNia.Partners.Sage300Cre.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddedInsuranceToCommitments : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.JcmMasterCommitmentTms", "InsuranceSetId", c => c.String());
            // Nullable int, so a commitment may have no coverage; the foreign key has no cascade,
            // so deleting a coverage that a commitment references is refused rather than cascaded.
            AddColumn("dbo.JcmMasterCommitmentTms", "VendorInsuranceCoverageSdbId", c => c.Int());
            CreateIndex("dbo.JcmMasterCommitmentTms", "VendorInsuranceCoverageSdbId");
            AddForeignKey("dbo.JcmMasterCommitmentTms", "VendorInsuranceCoverageSdbId", "dbo.VendorInsuranceCoverages", "ServiceDbId");
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.JcmMasterCommitmentTms", "VendorInsuranceCoverageSdbId", "dbo.VendorInsuranceCoverages");
            DropIndex("dbo.JcmMasterCommitmentTms", new[] { "VendorInsuranceCoverageSdbId" });
            DropColumn("dbo.JcmMasterCommitmentTms", "VendorInsuranceCoverageSdbId");
            DropColumn("dbo.JcmMasterCommitmentTms", "InsuranceSetId");
        }
    }
}
