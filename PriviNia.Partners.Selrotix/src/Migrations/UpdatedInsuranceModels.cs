/*
 * Adds an integer Group column to both vendor insurance coverage sets and coverages, and links
 * each coverage to an optional set through an indexed, nullable foreign key column.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class UpdatedInsuranceModels : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.VendorInsuranceCoverageSets", "Group", c => c.Int(nullable: false));
            AddColumn("dbo.VendorInsuranceCoverages", "Group", c => c.Int(nullable: false));
            // Nullable, so existing coverages stay valid with no set assigned.
            AddColumn("dbo.VendorInsuranceCoverages", "VendorInsuranceCoverageSetId", c => c.Int());
            CreateIndex("dbo.VendorInsuranceCoverages", "VendorInsuranceCoverageSetId");
            // The key points at the ServiceDbId column of VendorInsuranceCoverageSets.
            AddForeignKey("dbo.VendorInsuranceCoverages", "VendorInsuranceCoverageSetId", "dbo.VendorInsuranceCoverageSets", "ServiceDbId");
        }
        
        public override void Down()
        {
            // The key and index are dropped before the column they depend on, the reverse of the
            // order in Up.
            DropForeignKey("dbo.VendorInsuranceCoverages", "VendorInsuranceCoverageSetId", "dbo.VendorInsuranceCoverageSets");
            DropIndex("dbo.VendorInsuranceCoverages", new[] { "VendorInsuranceCoverageSetId" });
            DropColumn("dbo.VendorInsuranceCoverages", "VendorInsuranceCoverageSetId");
            DropColumn("dbo.VendorInsuranceCoverages", "Group");
            DropColumn("dbo.VendorInsuranceCoverageSets", "Group");
        }
    }
}
