/*
 * Defines a schema migration that adds six tables for vendor compliance and insurance records and
 * removes them again on rollback. Up gives each table an auto-numbered ServiceDbId key, indexes
 * every foreign-key column, and links policies to vendor rows in dbo.ApmMasterVendorTms and to
 * coverages, and links coverages to coverage sets. Down reverses this by dropping constraints,
 * then indexes, then tables. The migration id and the target model come from the other half of the
 * partial class, which reads the target from a resource.
 */
namespace PriviNia.Partners.Sage300Cre.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class CreatedInsuranceModels : DbMigration
    {
        /// <summary>
        /// Runs when migrating forward. dbo.ApmMasterVendorTms is not created here, so it must
        /// already exist, or adding the foreign key on VendorInsurancePolicies fails.
        /// </summary>
        public override void Up()
        {
            // Cascade delete means that removing a VendorCompliances row also removes every
            // SubcontractVendorCompliances row whose VendorComplianceSdbId points to it.
            // SubcontractVendorServiceDbId and SubcontractVendorServiceSdbId get no constraint
            // here, so any int is accepted.
            CreateTable(
                "dbo.SubcontractVendorCompliances",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        SubcontractVendorServiceDbId = c.Int(nullable: false),
                        VendorComplianceSdbId = c.Int(nullable: false),
                        SourceSchema = c.String(maxLength: 128),
                        IsAgreed = c.Boolean(nullable: false),
                        ServiceLevel = c.Int(nullable: false),
                        DateCreated = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        SubcontractVendorServiceSdbId = c.Int(nullable: false),
                        AddedToSage = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId)
                .ForeignKey("dbo.VendorCompliances", t => t.VendorComplianceSdbId, cascadeDelete: true)
                .Index(t => t.VendorComplianceSdbId);
            
            // Has no foreign keys of its own, and VendorServiceDbId and VendorServiceSdbId are
            // plain required ints. SourceSchema is capped at 128 characters and has no nullable:
            // false, so it allows null.
            CreateTable(
                "dbo.VendorCompliances",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        VendorServiceDbId = c.Int(nullable: false),
                        SourceSchema = c.String(maxLength: 128),
                        IsAgreed = c.Boolean(nullable: false),
                        ServiceLevel = c.Int(nullable: false),
                        DateCreated = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        VendorServiceSdbId = c.Int(nullable: false),
                        AddedToSage = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            // Rows here cascade away when their VendorInsurancePolicies row is deleted, and that
            // table in turn cascades from a vendor row. Deleting one ApmMasterVendorTms row can
            // therefore remove rows in both tables.
            CreateTable(
                "dbo.SubcontractVendorInsurancePolicies",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        SubcontractVendorServiceDbId = c.Int(nullable: false),
                        VendorInsurancePolicySdbId = c.Int(nullable: false),
                        SourceSchema = c.String(maxLength: 128),
                        IsAgreed = c.Boolean(nullable: false),
                        ServiceLevel = c.Int(nullable: false),
                        DateCreated = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        SubcontractVendorServiceSdbId = c.Int(nullable: false),
                        AddedToSage = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId)
                .ForeignKey("dbo.VendorInsurancePolicies", t => t.VendorInsurancePolicySdbId, cascadeDelete: true)
                .Index(t => t.VendorInsurancePolicySdbId);
            
            // Only the vendor link cascades. The coverage link is added without cascadeDelete, so
            // the database rejects deleting a VendorInsuranceCoverages row that any policy still
            // references.
            CreateTable(
                "dbo.VendorInsurancePolicies",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        PolicyId = c.Int(nullable: false),
                        VendorSdbId = c.Int(nullable: false),
                        InsuranceCoverageSdbId = c.Int(nullable: false),
                        SourceSchema = c.String(maxLength: 128),
                        IsAgreed = c.Boolean(nullable: false),
                        ServiceLevel = c.Int(nullable: false),
                        DateCreated = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        VendorServiceSdbId = c.Int(nullable: false),
                        AddedToSage = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId)
                .ForeignKey("dbo.ApmMasterVendorTms", t => t.VendorSdbId, cascadeDelete: true)
                .ForeignKey("dbo.VendorInsuranceCoverages", t => t.InsuranceCoverageSdbId)
                .Index(t => t.VendorSdbId)
                .Index(t => t.InsuranceCoverageSdbId);
            
            // The three string ids have no length limit, so on SQL Server they become
            // nvarchar(max). The link to the coverage set also lacks cascade delete, so a set
            // cannot be deleted while coverages still point to it.
            CreateTable(
                "dbo.VendorInsuranceCoverages",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        VendorInsuranceCoverageSetId = c.String(),
                        InsuranceCoverageId = c.String(),
                        VendorId = c.String(),
                        SourceSchema = c.String(maxLength: 128),
                        IsAgreed = c.Boolean(nullable: false),
                        ServiceLevel = c.Int(nullable: false),
                        DateCreated = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        VendorInsuranceCoverageSetSdbId = c.Int(nullable: false),
                        AddedToSage = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId)
                .ForeignKey("dbo.VendorInsuranceCoverageSets", t => t.VendorInsuranceCoverageSetSdbId)
                .Index(t => t.VendorInsuranceCoverageSetSdbId);
            
            // Top of the chain: nothing here references another table, and VendorId is kept as
            // free text rather than as a key to a vendor table.
            CreateTable(
                "dbo.VendorInsuranceCoverageSets",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        VendorId = c.String(),
                        Description = c.String(),
                        CoverageSetId = c.Int(nullable: false),
                        SourceSchema = c.String(maxLength: 128),
                        IsAgreed = c.Boolean(nullable: false),
                        ServiceLevel = c.Int(nullable: false),
                        DateCreated = c.DateTime(nullable: false),
                        ModifiedDate = c.DateTime(nullable: false),
                        AddedToSage = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
        }
        
        /// <summary>
        /// Runs on rollback and deletes all six tables together with their data.
        /// </summary>
        public override void Down()
        {
            // Constraints go first because SQL Server refuses to drop a table that a foreign key
            // still references. The constraint pointing at dbo.ApmMasterVendorTms is dropped too,
            // since that table stays.
            DropForeignKey("dbo.VendorInsurancePolicies", "InsuranceCoverageSdbId", "dbo.VendorInsuranceCoverages");
            DropForeignKey("dbo.VendorInsuranceCoverages", "VendorInsuranceCoverageSetSdbId", "dbo.VendorInsuranceCoverageSets");
            DropForeignKey("dbo.VendorInsurancePolicies", "VendorSdbId", "dbo.ApmMasterVendorTms");
            DropForeignKey("dbo.SubcontractVendorInsurancePolicies", "VendorInsurancePolicySdbId", "dbo.VendorInsurancePolicies");
            DropForeignKey("dbo.SubcontractVendorCompliances", "VendorComplianceSdbId", "dbo.VendorCompliances");
            // Each index is named by its column array and matches one that Up created with .Index,
            // one per foreign-key column.
            DropIndex("dbo.VendorInsuranceCoverages", new[] { "VendorInsuranceCoverageSetSdbId" });
            DropIndex("dbo.VendorInsurancePolicies", new[] { "InsuranceCoverageSdbId" });
            DropIndex("dbo.VendorInsurancePolicies", new[] { "VendorSdbId" });
            DropIndex("dbo.SubcontractVendorInsurancePolicies", new[] { "VendorInsurancePolicySdbId" });
            DropIndex("dbo.SubcontractVendorCompliances", new[] { "VendorComplianceSdbId" });
            // With no constraints left, the order of table drops no longer matters here. The list
            // runs opposite to the order of creation.
            DropTable("dbo.VendorInsuranceCoverageSets");
            DropTable("dbo.VendorInsuranceCoverages");
            DropTable("dbo.VendorInsurancePolicies");
            DropTable("dbo.SubcontractVendorInsurancePolicies");
            DropTable("dbo.VendorCompliances");
            DropTable("dbo.SubcontractVendorCompliances");
        }
    }
}
