/*
 * Builds the cost-type part of the schema: the CostTypes and UnitOfMeasures lookup tables, the
 * JobPhaseCostTypes and PhaseCostTypes tables that point to them, and a nullable cost-type link on
 * SubcontractItems. Up and Down are exact inverses, and Down undoes the steps in reverse
 * dependency order. The tables it references but does not create (JobPhases, Phases,
 * SubcontractItems) must already exist when Up runs.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class CostTypesAddition : DbMigration
    {
        /// <summary>
        /// Every table here uses an identity ServiceDbId as its primary key, and each foreign key
        /// targets that column. Only the nullable *SdbId columns carry constraints; the *KeyId
        /// columns are plain ints with no constraint or index.
        /// </summary>
        public override void Up()
        {
            // The three decimal columns are decimal(18,2), which gives 16 digits before the point
            // and 2 after. The largest value is 9999999999999999.99, and SQL Server rounds a value
            // such as 12.345 to 12.35 when it is stored. Each foreign-key column also gets its own
            // index, so joins and cascading checks from the referenced tables do not scan this
            // table.
            CreateTable(
                "dbo.JobPhaseCostTypes",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        OrganizationId = c.Int(nullable: false),
                        PhaseGroup = c.String(),
                        JobPhaseReferenceNumber = c.Int(nullable: false),
                        SubCostType = c.String(),
                        TaxType = c.Int(nullable: false),
                        UnitOfMeasure = c.String(),
                        JobDbId = c.Int(nullable: false),
                        UseQuantityForecast = c.Boolean(nullable: false),
                        UpdateCost = c.Boolean(nullable: false),
                        UpdateTax = c.Boolean(nullable: false),
                        CertifiedDate = c.DateTime(),
                        ItemCost = c.Boolean(nullable: false),
                        IsActive = c.Boolean(nullable: false),
                        PlannedTotalUnits = c.Decimal(nullable: false, precision: 18, scale: 2),
                        RemainingUnits = c.Decimal(nullable: false, precision: 18, scale: 2),
                        ProjectedCost = c.Decimal(nullable: false, precision: 18, scale: 2),
                        PhaseStatus = c.String(),
                        CostTypeReferenceNumber = c.Int(nullable: false),
                        BilledDate = c.DateTime(),
                        TaxCode = c.String(),
                        KeyId = c.Guid(),
                        JobKeyId = c.Int(),
                        JobPhaseKeyId = c.Int(),
                        CostTypeKeyId = c.Int(),
                        CostTypeSdbId = c.Int(),
                        JobPhaseSdbId = c.Int(),
                        UnitOfMeasureSdbId = c.Int(),
                        Revision = c.Int(nullable: false),
                        RecordCreatedAt = c.DateTime(nullable: false),
                        RecordUpdatedAt = c.DateTime(nullable: false),
                        LastUpdatedBy = c.Int(),
                        DeletedBy = c.Int(),
                        IsDeleted = c.Boolean(nullable: false),
                        Checksum = c.Long(),
                    })
                .PrimaryKey(t => t.ServiceDbId)
                .ForeignKey("dbo.CostTypes", t => t.CostTypeSdbId)
                .ForeignKey("dbo.JobPhases", t => t.JobPhaseSdbId)
                .ForeignKey("dbo.UnitOfMeasures", t => t.UnitOfMeasureSdbId)
                .Index(t => t.JobPhaseSdbId)
                .Index(t => t.UnitOfMeasureSdbId)
                .Index(t => t.CostTypeSdbId);
            
            // Unlike in the link tables, ItemCost, CostTypeReferenceNumber and SortOrder are
            // nullable here, so a cost type can exist without them. This table has no foreign keys
            // of its own, but SubcontractItems, PhaseCostTypes and JobPhaseCostTypes all reference
            // it.
            CreateTable(
                "dbo.CostTypes",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        PhaseGroup = c.String(),
                        SubCostType = c.String(),
                        Description = c.String(),
                        ItemCost = c.Boolean(),
                        CostTypeReferenceNumber = c.Int(),
                        UnitOfMeasure = c.String(),
                        SortOrder = c.Int(),
                        KeyId = c.Guid(),
                        OrganizationId = c.Int(nullable: false),
                        Revision = c.Int(nullable: false),
                        RecordCreatedAt = c.DateTime(nullable: false),
                        RecordUpdatedAt = c.DateTime(nullable: false),
                        LastUpdatedBy = c.Int(),
                        DeletedBy = c.Int(),
                        IsDeleted = c.Boolean(nullable: false),
                        Checksum = c.Long(),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            // This is the only table in the migration without an OrganizationId column.
            // PhaseCostTypes and JobPhaseCostTypes reference it through UnitOfMeasureSdbId.
            CreateTable(
                "dbo.UnitOfMeasures",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        CodeName = c.String(),
                        Description = c.String(),
                        Category = c.String(),
                        IsActive = c.Boolean(nullable: false),
                        KeyId = c.Guid(),
                        Revision = c.Int(nullable: false),
                        RecordCreatedAt = c.DateTime(nullable: false),
                        RecordUpdatedAt = c.DateTime(nullable: false),
                        LastUpdatedBy = c.Int(),
                        DeletedBy = c.Int(),
                        IsDeleted = c.Boolean(nullable: false),
                        Checksum = c.Long(),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            // PhaseGroup is capped at 20 characters because it is a key column of
            // IX_VPRecordConstraint, and an unbounded string would map to nvarchar(max), which SQL
            // Server cannot index. The index is not declared unique, so duplicate combinations of
            // its four columns are still accepted. This table has no IsDeleted or Checksum column.
            CreateTable(
                "dbo.PhaseCostTypes",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        OrganizationId = c.Int(nullable: false),
                        PhaseGroup = c.String(nullable: false, maxLength: 20),
                        PhaseNumber = c.Int(nullable: false),
                        CostTypeReferenceNumber = c.Int(nullable: false),
                        UseQuantityForecast = c.Boolean(nullable: false),
                        IsActive = c.Boolean(nullable: false),
                        UnitOfMeasure = c.String(),
                        CostTypeKeyId = c.Int(),
                        PhaseKeyId = c.Int(),
                        UnitOfMeasureKeyId = c.Int(),
                        CostTypeSdbId = c.Int(),
                        PhaseSdbId = c.Int(),
                        UnitOfMeasureSdbId = c.Int(),
                        Revision = c.Int(nullable: false),
                        RecordCreatedAt = c.DateTime(nullable: false),
                        RecordUpdatedAt = c.DateTime(nullable: false),
                        LastUpdatedBy = c.Int(),
                    })
                .PrimaryKey(t => t.ServiceDbId)
                .ForeignKey("dbo.CostTypes", t => t.CostTypeSdbId)
                .ForeignKey("dbo.Phases", t => t.PhaseSdbId)
                .ForeignKey("dbo.UnitOfMeasures", t => t.UnitOfMeasureSdbId)
                .Index(t => new { t.OrganizationId, t.PhaseGroup, t.PhaseNumber, t.CostTypeReferenceNumber }, name: "IX_VPRecordConstraint")
                .Index(t => t.PhaseSdbId)
                .Index(t => t.UnitOfMeasureSdbId)
                .Index(t => t.CostTypeSdbId);
            
            // Both new columns are nullable, so existing SubcontractItems rows get null and need
            // no default value.
            AddColumn("dbo.SubcontractItems", "CostTypeKeyId", c => c.Int());
            AddColumn("dbo.SubcontractItems", "CostTypeSdbId", c => c.Int());
            // After this change CostType accepts null, which Down has to undo.
            AlterColumn("dbo.SubcontractItems", "CostType", c => c.Int());
            // The index is created before the constraint so that lookups on CostTypeSdbId,
            // including the checks made when a CostTypes row is deleted, can use it.
            CreateIndex("dbo.SubcontractItems", "CostTypeSdbId");
            AddForeignKey("dbo.SubcontractItems", "CostTypeSdbId", "dbo.CostTypes", "ServiceDbId");
        }
        
        /// <summary>
        /// Foreign keys are dropped first so that no constraint blocks the index, column and table
        /// drops that follow. The order among the DropTable calls then no longer matters.
        /// </summary>
        public override void Down()
        {
            // SubcontractItems survives the rollback, so its constraint to CostTypes has to go
            // before CostTypes can be dropped.
            DropForeignKey("dbo.SubcontractItems", "CostTypeSdbId", "dbo.CostTypes");
            DropForeignKey("dbo.PhaseCostTypes", "UnitOfMeasureSdbId", "dbo.UnitOfMeasures");
            DropForeignKey("dbo.PhaseCostTypes", "PhaseSdbId", "dbo.Phases");
            DropForeignKey("dbo.PhaseCostTypes", "CostTypeSdbId", "dbo.CostTypes");
            DropForeignKey("dbo.JobPhaseCostTypes", "UnitOfMeasureSdbId", "dbo.UnitOfMeasures");
            DropForeignKey("dbo.JobPhaseCostTypes", "JobPhaseSdbId", "dbo.JobPhases");
            DropForeignKey("dbo.JobPhaseCostTypes", "CostTypeSdbId", "dbo.CostTypes");
            // The indexes must be dropped before their columns or tables. The array form lets EF
            // derive the default IX_ name from the column list.
            DropIndex("dbo.SubcontractItems", new[] { "CostTypeSdbId" });
            DropIndex("dbo.PhaseCostTypes", new[] { "CostTypeSdbId" });
            DropIndex("dbo.PhaseCostTypes", new[] { "UnitOfMeasureSdbId" });
            DropIndex("dbo.PhaseCostTypes", new[] { "PhaseSdbId" });
            // This index was created with an explicit name, so it is dropped by that name; a
            // derived name would not match it.
            DropIndex("dbo.PhaseCostTypes", "IX_VPRecordConstraint");
            DropIndex("dbo.JobPhaseCostTypes", new[] { "CostTypeSdbId" });
            DropIndex("dbo.JobPhaseCostTypes", new[] { "UnitOfMeasureSdbId" });
            DropIndex("dbo.JobPhaseCostTypes", new[] { "JobPhaseSdbId" });
            // Making CostType non-null again fails if any SubcontractItems row has stored a null
            // in it since Up ran.
            AlterColumn("dbo.SubcontractItems", "CostType", c => c.Int(nullable: false));
            DropColumn("dbo.SubcontractItems", "CostTypeSdbId");
            DropColumn("dbo.SubcontractItems", "CostTypeKeyId");
            // The link tables are removed along with the lookup tables they referenced, and any
            // data they hold is lost.
            DropTable("dbo.PhaseCostTypes");
            DropTable("dbo.UnitOfMeasures");
            DropTable("dbo.CostTypes");
            DropTable("dbo.JobPhaseCostTypes");
        }
    }
}
