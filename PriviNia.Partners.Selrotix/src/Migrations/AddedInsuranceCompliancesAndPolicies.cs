/*
 * Defines an Entity Framework 6 code-first migration that adds six tables for vendor compliances,
 * compliance sets and insurance policies, plus the link rows between them and subcontracts, and
 * can remove them again. The migrations runner calls Up or Down, and the other half of this
 * partial class supplies the identifier and stored model snapshot through IMigrationMetadata.
 * Every new table has the same key and sync columns: an identity ServiceDbId primary key, a
 * required IsSynced flag, and nullable LastSyncedTicks and ServiceChainId. Down undoes Up by
 * removing constraints first, then indexes, then tables.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddedInsuranceCompliancesAndPolicies : DbMigration
    {
        /// <summary>
        /// Up references dbo.Subcontracts, dbo.Vendors and dbo.VendorInsuranceCoverages without
        /// creating them, so those tables must already exist in the database when this runs.
        /// </summary>
        public override void Up()
        {
            // The foreign keys and indexes sit on the nullable underscore columns, so a link row
            // can exist with either side empty. The required SubcontractServiceDbId and
            // VendorComplianceServiceDbId columns get no constraint or index from this call.
            CreateTable(
                "dbo.SubcontractVendorCompliances",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        SubcontractServiceDbId = c.Int(nullable: false),
                        VendorComplianceServiceDbId = c.Int(nullable: false),
                        StartDate = c.DateTime(nullable: false),
                        EndDate = c.DateTime(nullable: false),
                        Subcontract_ServiceDbId = c.Int(),
                        VendorCompliance_ServiceDbId = c.Int(),
                        IsSynced = c.Boolean(nullable: false),
                        LastSyncedTicks = c.Long(),
                        ServiceChainId = c.Int(),
                        SapServiceRowId = c.Int(),
                    })
                .PrimaryKey(t => t.ServiceDbId)
                .ForeignKey("dbo.Subcontracts", t => t.Subcontract_ServiceDbId)
                .ForeignKey("dbo.VendorCompliances", t => t.VendorCompliance_ServiceDbId)
                .Index(t => t.Subcontract_ServiceDbId)
                .Index(t => t.VendorCompliance_ServiceDbId);
            
            // Compliance rows have no foreign keys: VendorId is a plain required integer and
            // VendorComplianceSetServiceDbId is stored as text, so the database checks neither
            // value against another table.
            CreateTable(
                "dbo.VendorCompliances",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        Id = c.String(),
                        Name = c.String(),
                        VendorComplianceSetServiceDbId = c.String(),
                        VendorId = c.Int(nullable: false),
                        StartDate = c.DateTime(nullable: false),
                        EndDate = c.DateTime(nullable: false),
                        IsSynced = c.Boolean(nullable: false),
                        LastSyncedTicks = c.Long(),
                        ServiceChainId = c.Int(),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            // Follows the same pattern as the subcontract link table, with constraints only on the
            // nullable underscore columns. Neither constraint cascades, so the database refuses to
            // delete a compliance or a set while a link row still points to it.
            CreateTable(
                "dbo.VendorComplianceSetVendorCompliances",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        VendorComplianceSetServiceDbId = c.Int(nullable: false),
                        VendorComplianceServiceDbId = c.Int(nullable: false),
                        StartDate = c.DateTime(nullable: false),
                        EndDate = c.DateTime(nullable: false),
                        VendorCompliance_ServiceDbId = c.Int(),
                        VendorComplianceSet_ServiceDbId = c.Int(),
                        IsSynced = c.Boolean(nullable: false),
                        LastSyncedTicks = c.Long(),
                        ServiceChainId = c.Int(),
                    })
                .PrimaryKey(t => t.ServiceDbId)
                .ForeignKey("dbo.VendorCompliances", t => t.VendorCompliance_ServiceDbId)
                .ForeignKey("dbo.VendorComplianceSets", t => t.VendorComplianceSet_ServiceDbId)
                .Index(t => t.VendorCompliance_ServiceDbId)
                .Index(t => t.VendorComplianceSet_ServiceDbId);
            
            // Like compliances, sets have only their own columns and a primary key, and VendorId
            // is not constrained.
            CreateTable(
                "dbo.VendorComplianceSets",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        Id = c.String(),
                        Name = c.String(),
                        Code = c.String(),
                        VendorId = c.Int(nullable: false),
                        StartDate = c.DateTime(nullable: false),
                        EndDate = c.DateTime(nullable: false),
                        IsSynced = c.Boolean(nullable: false),
                        LastSyncedTicks = c.Long(),
                        ServiceChainId = c.Int(),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            // Same layout as dbo.SubcontractVendorCompliances, including the extra nullable
            // SapServiceRowId, but pointing at insurance policies instead of compliances.
            CreateTable(
                "dbo.SubcontractVendorInsurancePolicies",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        SubcontractServiceDbId = c.Int(nullable: false),
                        VendorInsurancePolicyServiceDbId = c.Int(nullable: false),
                        StartDate = c.DateTime(nullable: false),
                        EndDate = c.DateTime(nullable: false),
                        Subcontract_ServiceDbId = c.Int(),
                        VendorInsurancePolicy_ServiceDbId = c.Int(),
                        IsSynced = c.Boolean(nullable: false),
                        LastSyncedTicks = c.Long(),
                        ServiceChainId = c.Int(),
                        SapServiceRowId = c.Int(),
                    })
                .PrimaryKey(t => t.ServiceDbId)
                .ForeignKey("dbo.Subcontracts", t => t.Subcontract_ServiceDbId)
                .ForeignKey("dbo.VendorInsurancePolicies", t => t.VendorInsurancePolicy_ServiceDbId)
                .Index(t => t.Subcontract_ServiceDbId)
                .Index(t => t.VendorInsurancePolicy_ServiceDbId);
            
            // Unlike the other tables, both foreign key columns here are required and cascade on
            // delete, so removing a vendor or a coverage removes its policies. The link table's
            // key to policies does not cascade, so such a delete fails while any link row still
            // references one of those policies. Strings are capped at 50 characters, or 255 for
            // the coverage description. Insurance_amount allows 16 digits before the point and 2
            // after, up to 9999999999999999.99. EndDate and EffectiveTill are the only nullable
            // dates.
            CreateTable(
                "dbo.VendorInsurancePolicies",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        Policy_number = c.String(maxLength: 50),
                        Description = c.String(maxLength: 50),
                        Carrier_name = c.String(maxLength: 50),
                        VendorId = c.Int(nullable: false),
                        StartDate = c.DateTime(nullable: false),
                        EndDate = c.DateTime(),
                        Insurance_amount = c.Decimal(precision: 18, scale: 2),
                        Insurance_coverage_description = c.String(maxLength: 255),
                        InsuranceCoverageId = c.Int(nullable: false),
                        EffectiveFrom = c.DateTime(nullable: false),
                        EffectiveTill = c.DateTime(),
                        IsSynced = c.Boolean(nullable: false),
                        LastSyncedTicks = c.Long(),
                        ServiceChainId = c.Int(),
                        Vendor_Id = c.Int(nullable: false),
                        InsuranceCoverage_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId)
                .ForeignKey("dbo.Vendors", t => t.Vendor_Id, cascadeDelete: true)
                .ForeignKey("dbo.VendorInsuranceCoverages", t => t.InsuranceCoverage_Id, cascadeDelete: true)
                .Index(t => t.Vendor_Id)
                .Index(t => t.InsuranceCoverage_Id);
            
        }
        
        /// <summary>
        /// SQL Server will not drop a table that another table's constraint still references, so
        /// every foreign key is removed before any table. For example, VendorCompliances is
        /// referenced by two link tables.
        /// </summary>
        public override void Down()
        {
            DropForeignKey("dbo.VendorInsurancePolicies", "InsuranceCoverage_Id", "dbo.VendorInsuranceCoverages");
            DropForeignKey("dbo.VendorInsurancePolicies", "Vendor_Id", "dbo.Vendors");
            DropForeignKey("dbo.SubcontractVendorInsurancePolicies", "VendorInsurancePolicy_ServiceDbId", "dbo.VendorInsurancePolicies");
            DropForeignKey("dbo.SubcontractVendorInsurancePolicies", "Subcontract_ServiceDbId", "dbo.Subcontracts");
            DropForeignKey("dbo.SubcontractVendorCompliances", "VendorCompliance_ServiceDbId", "dbo.VendorCompliances");
            DropForeignKey("dbo.VendorComplianceSetVendorCompliances", "VendorComplianceSet_ServiceDbId", "dbo.VendorComplianceSets");
            DropForeignKey("dbo.VendorComplianceSetVendorCompliances", "VendorCompliance_ServiceDbId", "dbo.VendorCompliances");
            DropForeignKey("dbo.SubcontractVendorCompliances", "Subcontract_ServiceDbId", "dbo.Subcontracts");
            // Each index matches one Index call in Up. They are removed after the constraints that
            // used them.
            DropIndex("dbo.VendorInsurancePolicies", new[] { "InsuranceCoverage_Id" });
            DropIndex("dbo.VendorInsurancePolicies", new[] { "Vendor_Id" });
            DropIndex("dbo.SubcontractVendorInsurancePolicies", new[] { "VendorInsurancePolicy_ServiceDbId" });
            DropIndex("dbo.SubcontractVendorInsurancePolicies", new[] { "Subcontract_ServiceDbId" });
            DropIndex("dbo.VendorComplianceSetVendorCompliances", new[] { "VendorComplianceSet_ServiceDbId" });
            DropIndex("dbo.VendorComplianceSetVendorCompliances", new[] { "VendorCompliance_ServiceDbId" });
            DropIndex("dbo.SubcontractVendorCompliances", new[] { "VendorCompliance_ServiceDbId" });
            DropIndex("dbo.SubcontractVendorCompliances", new[] { "Subcontract_ServiceDbId" });
            // Once every constraint among the new tables is gone, the six tables can be dropped in
            // any order. The referenced Subcontracts, Vendors and VendorInsuranceCoverages tables
            // are left untouched.
            DropTable("dbo.VendorInsurancePolicies");
            DropTable("dbo.SubcontractVendorInsurancePolicies");
            DropTable("dbo.VendorComplianceSets");
            DropTable("dbo.VendorComplianceSetVendorCompliances");
            DropTable("dbo.VendorCompliances");
            DropTable("dbo.SubcontractVendorCompliances");
        }
    }
}
