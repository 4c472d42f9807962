/*
 * Ties each subcontract vendor compliance and insurance policy row to a master commitment via a
 * required CommitmentSdbId; Down undoes it in reverse order.
 */
namespace PriviNia.Partners.Sage300Cre.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddedCommitmentsToSubcontractInsurances : DbMigration
    {
        public override void Up()
        {
            // Both new columns are non-nullable ints, so every compliance and policy row must name
            // a commitment.
            AddColumn("dbo.SubcontractVendorCompliances", "CommitmentSdbId", c => c.Int(nullable: false));
            AddColumn("dbo.SubcontractVendorInsurancePolicies", "CommitmentSdbId", c => c.Int(nullable: false));
            CreateIndex("dbo.SubcontractVendorCompliances", "CommitmentSdbId");
            CreateIndex("dbo.SubcontractVendorInsurancePolicies", "CommitmentSdbId");
            // With cascadeDelete, deleting a commitment row also deletes the compliance and policy
            // rows that point at it.
            AddForeignKey("dbo.SubcontractVendorCompliances", "CommitmentSdbId", "dbo.JcmMasterCommitmentTms", "ServiceDbId", cascadeDelete: true);
            AddForeignKey("dbo.SubcontractVendorInsurancePolicies", "CommitmentSdbId", "dbo.JcmMasterCommitmentTms", "ServiceDbId", cascadeDelete: true);
        }
        
        public override void Down()
        {
            // Keys and indexes are dropped before columns because a column cannot be dropped while
            // they depend on it.
            DropForeignKey("dbo.SubcontractVendorInsurancePolicies", "CommitmentSdbId", "dbo.JcmMasterCommitmentTms");
            DropForeignKey("dbo.SubcontractVendorCompliances", "CommitmentSdbId", "dbo.JcmMasterCommitmentTms");
            DropIndex("dbo.SubcontractVendorInsurancePolicies", new[] { "CommitmentSdbId" });
            DropIndex("dbo.SubcontractVendorCompliances", new[] { "CommitmentSdbId" });
            DropColumn("dbo.SubcontractVendorInsurancePolicies", "CommitmentSdbId");
            DropColumn("dbo.SubcontractVendorCompliances", "CommitmentSdbId");
        }
    }
}
