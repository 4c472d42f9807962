/*
 * Adds three insurance tables, links them into the existing Vendors, Jobs and Subcontracts tables,
 * and reverses all of that. Entity Framework's migrations runner calls Up to apply the change and
 * Down to undo it. The designer part of this class supplies the migration Id and a Target model
 * snapshot read from resources. Up creates tables before adding columns, indexes and foreign keys
 * to existing tables. Down removes everything in the opposite order: foreign keys, indexes,
 * columns, then tables.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddedInsuranceModels : DbMigration
    {
        public override void Up()
        {
            // Each new table has an identity ServiceDbId as its primary key, and its other columns
            // use the same tracking fields. String columns have no nullable argument, so they
            // accept NULL, as do the Int and Long columns without nullable false.
            CreateTable(
                "dbo.VendorInsuranceCoverageSets",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        InsuranceVendorTypeId = c.String(),
                        InsuranceDivisionTemplateId = c.String(),
                        Name = c.String(),
                        PrimaryContactServiceDbId = c.Int(nullable: false),
                        LastModifiedAt = c.DateTime(nullable: false),
                        LastLoadedAt = c.DateTime(nullable: false),
                        BusinessServiceDbId = c.Int(),
                        ImportedFrom = c.Int(),
                        AreSubcontractorsOnDefault = c.Boolean(nullable: false),
                        SyncStatusFlag = c.Long(),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            // Each row pairs one coverage with one set and has its own identity key. Both link
            // columns are nullable, so a row can point at one side, both, or neither. Each link
            // column gets its own index.
            CreateTable(
                "dbo.VendorInsuranceCoverageSetVendorInsuranceCoverages",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        Coverage = c.String(),
                        PrimaryContactServiceDbId = c.Int(nullable: false),
                        LastModifiedAt = c.DateTime(nullable: false),
                        LastLoadedAt = c.DateTime(nullable: false),
                        BusinessServiceDbId = c.Int(),
                        ImportedFrom = c.Int(),
                        AreSubcontractorsOnDefault = c.Boolean(nullable: false),
                        SyncStatusFlag = c.Long(),
                        VendorInsuranceCoverage_ServiceDbId = c.Int(),
                        VendorInsuranceCoverageSet_ServiceDbId = c.Int(),
                    })
                .PrimaryKey(t => t.ServiceDbId)
                .ForeignKey("dbo.VendorInsuranceCoverages", t => t.VendorInsuranceCoverage_ServiceDbId)
                .ForeignKey("dbo.VendorInsuranceCoverageSets", t => t.VendorInsuranceCoverageSet_ServiceDbId)
                .Index(t => t.VendorInsuranceCoverage_ServiceDbId)
                .Index(t => t.VendorInsuranceCoverageSet_ServiceDbId);
            
            CreateTable(
                "dbo.VendorInsuranceCoverages",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        Amount = c.String(),
                        CoverageTypeId = c.String(),
                        Name = c.String(),
                        PrimaryContactServiceDbId = c.Int(nullable: false),
                        LastModifiedAt = c.DateTime(nullable: false),
                        LastLoadedAt = c.DateTime(nullable: false),
                        BusinessServiceDbId = c.Int(),
                        ImportedFrom = c.Int(),
                        AreSubcontractorsOnDefault = c.Boolean(nullable: false),
                        SyncStatusFlag = c.Long(),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            // Every added column is nullable, so rows already in these tables receive NULL and the
            // migration needs no default values. Jobs link to a coverage set, while Subcontracts
            // link to a single coverage.
            AddColumn("dbo.Vendors", "InsuranceVendorTypeId", c => c.String());
            AddColumn("dbo.Jobs", "InsuranceDivisionTemplateId", c => c.String());
            AddColumn("dbo.Jobs", "VendorInsuranceCoverageSetSdbId", c => c.Int());
            AddColumn("dbo.Subcontracts", "InsuranceSetId", c => c.String());
            AddColumn("dbo.Subcontracts", "VendorInsuranceCoverageSdbId", c => c.Int());
            // The indexes cover the same columns as the foreign keys added next, so joins and
            // lookups on those columns can use them.
            CreateIndex("dbo.Jobs", "VendorInsuranceCoverageSetSdbId");
            CreateIndex("dbo.Subcontracts", "VendorInsuranceCoverageSdbId");
            AddForeignKey("dbo.Jobs", "VendorInsuranceCoverageSetSdbId", "dbo.VendorInsuranceCoverageSets", "ServiceDbId");
            AddForeignKey("dbo.Subcontracts", "VendorInsuranceCoverageSdbId", "dbo.VendorInsuranceCoverages", "ServiceDbId");
        }
        
        /// <summary>
        /// Foreign keys are dropped first, because the columns and tables they use can't be removed
        /// while the constraints exist. Rolling back discards any data held in the dropped columns
        /// and tables.
        /// </summary>
        public override void Down()
        {
            DropForeignKey("dbo.Subcontracts", "VendorInsuranceCoverageSdbId", "dbo.VendorInsuranceCoverages");
            DropForeignKey("dbo.Jobs", "VendorInsuranceCoverageSetSdbId", "dbo.VendorInsuranceCoverageSets");
            DropForeignKey("dbo.VendorInsuranceCoverageSetVendorInsuranceCoverages", "VendorInsuranceCoverageSet_ServiceDbId", "dbo.VendorInsuranceCoverageSets");
            DropForeignKey("dbo.VendorInsuranceCoverageSetVendorInsuranceCoverages", "VendorInsuranceCoverage_ServiceDbId", "dbo.VendorInsuranceCoverages");
            // Each index is named by its column array, matching the single-column indexes created
            // in Up.
            DropIndex("dbo.Subcontracts", new[] { "VendorInsuranceCoverageSdbId" });
            DropIndex("dbo.VendorInsuranceCoverageSetVendorInsuranceCoverages", new[] { "VendorInsuranceCoverageSet_ServiceDbId" });
            DropIndex("dbo.VendorInsuranceCoverageSetVendorInsuranceCoverages", new[] { "VendorInsuranceCoverage_ServiceDbId" });
            DropIndex("dbo.Jobs", new[] { "VendorInsuranceCoverageSetSdbId" });
            DropColumn("dbo.Subcontracts", "VendorInsuranceCoverageSdbId");
            DropColumn("dbo.Subcontracts", "InsuranceSetId");
            DropColumn("dbo.Jobs", "VendorInsuranceCoverageSetSdbId");
            DropColumn("dbo.Jobs", "InsuranceDivisionTemplateId");
            DropColumn("dbo.Vendors", "InsuranceVendorTypeId");
            // None of the foreign keys added in Up remain at this point, so these three tables can
            // be dropped without constraint errors.
            DropTable("dbo.VendorInsuranceCoverages");
            DropTable("dbo.VendorInsuranceCoverageSetVendorInsuranceCoverages");
            DropTable("dbo.VendorInsuranceCoverageSets");
        }
    }
}
