/*
 * Removes the two foreign-key columns of the VendorInsuranceCoverageSetVendorInsuranceCoverages
 * link table and renames VendorInsuranceCoverages.VendorInsuranceCoverageSetId, with its index, to
 * VendorInsuranceCoverageSetSdbId. Down puts back the columns, indexes and keys and reverses the
 * renames.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class UpdatedInsuranceModelsAgain : DbMigration
    {
        public override void Up()
        {
            // Foreign keys and indexes on the link table's columns go first, since those columns
            // cannot be dropped while they are still referenced or indexed.
            DropForeignKey("dbo.VendorInsuranceCoverageSetVendorInsuranceCoverages", "VendorInsuranceCoverage_ServiceDbId", "dbo.VendorInsuranceCoverages");
            DropForeignKey("dbo.VendorInsuranceCoverageSetVendorInsuranceCoverages", "VendorInsuranceCoverageSet_ServiceDbId", "dbo.VendorInsuranceCoverageSets");
            DropIndex("dbo.VendorInsuranceCoverageSetVendorInsuranceCoverages", new[] { "VendorInsuranceCoverage_ServiceDbId" });
            DropIndex("dbo.VendorInsuranceCoverageSetVendorInsuranceCoverages", new[] { "VendorInsuranceCoverageSet_ServiceDbId" });
            RenameColumn(table: "dbo.VendorInsuranceCoverages", name: "VendorInsuranceCoverageSetId", newName: "VendorInsuranceCoverageSetSdbId");
            // The index is renamed as well so its name keeps matching the renamed column.
            RenameIndex(table: "dbo.VendorInsuranceCoverages", name: "IX_VendorInsuranceCoverageSetId", newName: "IX_VendorInsuranceCoverageSetSdbId");
            // Only the two columns are dropped; the link table itself is left in place.
            DropColumn("dbo.VendorInsuranceCoverageSetVendorInsuranceCoverages", "VendorInsuranceCoverage_ServiceDbId");
            DropColumn("dbo.VendorInsuranceCoverageSetVendorInsuranceCoverages", "VendorInsuranceCoverageSet_ServiceDbId");
        }
        
        public override void Down()
        {
            // The re-added columns are nullable and empty; the link values dropped in Up are not
            // restored.
            AddColumn("dbo.VendorInsuranceCoverageSetVendorInsuranceCoverages", "VendorInsuranceCoverageSet_ServiceDbId", c => c.Int());
            AddColumn("dbo.VendorInsuranceCoverageSetVendorInsuranceCoverages", "VendorInsuranceCoverage_ServiceDbId", c => c.Int());
            RenameIndex(table: "dbo.VendorInsuranceCoverages", name: "IX_VendorInsuranceCoverageSetSdbId", newName: "IX_VendorInsuranceCoverageSetId");
            RenameColumn(table: "dbo.VendorInsuranceCoverages", name: "VendorInsuranceCoverageSetSdbId", newName: "VendorInsuranceCoverageSetId");
            // Indexes and keys are rebuilt only after the columns exist again.
            CreateIndex("dbo.VendorInsuranceCoverageSetVendorInsuranceCoverages", "VendorInsuranceCoverageSet_ServiceDbId");
            CreateIndex("dbo.VendorInsuranceCoverageSetVendorInsuranceCoverages", "VendorInsuranceCoverage_ServiceDbId");
            AddForeignKey("dbo.VendorInsuranceCoverageSetVendorInsuranceCoverages", "VendorInsuranceCoverageSet_ServiceDbId", "dbo.VendorInsuranceCoverageSets", "ServiceDbId");
            AddForeignKey("dbo.VendorInsuranceCoverageSetVendorInsuranceCoverages", "VendorInsuranceCoverage_ServiceDbId", "dbo.VendorInsuranceCoverages", "ServiceDbId");
        }
    }
}
