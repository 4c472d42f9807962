/*
 * Changes the database schema in one migration step: Up moves from the prior model to this one,
 * and Down reverses it. Up removes the JobPhaseCostTypes table, together with its three foreign
 * keys and indexes. It also adds thirteen cost and progress columns to JcOriginalEstimates. Down
 * puts the table back, removes those columns, and restores the same indexes and keys. Entity
 * Framework runs these methods through DbMigration. It checks the Id and Target snapshot from the
 * partial class to decide whether this step has already been applied.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class OrigEstimateFields : DbMigration
    {
        /// <summary>
        /// Steps run in order as generated schema operations. The foreign keys and indexes on
        /// JobPhaseCostTypes are removed first, and the table is dropped only at the end, after the
        /// new columns are added.
        /// </summary>
        public override void Up()
        {
            // Each call names the dependent table, its key column and the principal table. These
            // three are the same constraints that Down recreates against each principal's
            // ServiceDbId.
            DropForeignKey("dbo.JobPhaseCostTypes", "CostTypeSdbId", "dbo.CostTypes");
            DropForeignKey("dbo.JobPhaseCostTypes", "JobPhaseSdbId", "dbo.JobPhases");
            DropForeignKey("dbo.JobPhaseCostTypes", "UnitOfMeasureSdbId", "dbo.UnitOfMeasures");
            // Each index covers one of the three foreign-key columns just released. Down recreates
            // one index per column in the same way.
            DropIndex("dbo.JobPhaseCostTypes", new[] { "JobPhaseSdbId" });
            DropIndex("dbo.JobPhaseCostTypes", new[] { "UnitOfMeasureSdbId" });
            DropIndex("dbo.JobPhaseCostTypes", new[] { "CostTypeSdbId" });
            // None of these columns passes nullable: false, so every one is created nullable.
            // Existing estimate rows get NULL and need no default value. Precision 18 with scale 2
            // allows up to 16 digits before the decimal point and 2 after it, for example
            // 1234567.89.
            AddColumn("dbo.JcOriginalEstimates", "CurrentEstimate", c => c.Decimal(precision: 18, scale: 2));
            AddColumn("dbo.JcOriginalEstimates", "CurrentEstimateUnits", c => c.Decimal(precision: 18, scale: 2));
            AddColumn("dbo.JcOriginalEstimates", "ApprovedBudgetChanges", c => c.Decimal(precision: 18, scale: 2));
            AddColumn("dbo.JcOriginalEstimates", "ApprovedBudgetUnitChanges", c => c.Decimal(precision: 18, scale: 2));
            AddColumn("dbo.JcOriginalEstimates", "CommitmentInvoiced", c => c.Decimal(precision: 18, scale: 2));
            AddColumn("dbo.JcOriginalEstimates", "JobToDateActualUnits", c => c.Decimal(precision: 18, scale: 2));
            AddColumn("dbo.JcOriginalEstimates", "ApprovedCommitmentChanges", c => c.Decimal(precision: 18, scale: 2));
            AddColumn("dbo.JcOriginalEstimates", "JobToDateDollarsPaid", c => c.Decimal(precision: 18, scale: 2));
            AddColumn("dbo.JcOriginalEstimates", "MonthToDateCost", c => c.Decimal(precision: 18, scale: 2));
            AddColumn("dbo.JcOriginalEstimates", "MonthToDateDollarsPaid", c => c.Decimal(precision: 18, scale: 2));
            AddColumn("dbo.JcOriginalEstimates", "MonthToDateUnits", c => c.Decimal(precision: 18, scale: 2));
            AddColumn("dbo.JcOriginalEstimates", "OriginalCommitment", c => c.Decimal(precision: 18, scale: 2));
            // PercentComplete uses the same 18,2 decimal as the money columns. A value such as
            // 87.50 fits, and so does any value up to 16 integer digits.
            AddColumn("dbo.JcOriginalEstimates", "PercentComplete", c => c.Decimal(precision: 18, scale: 2));
            // Dropping the table deletes all of its rows. Down recreates only the structure, so
            // those rows do not come back.
            DropTable("dbo.JobPhaseCostTypes");
        }
        
        /// <summary>
        /// Undoes Up in reverse order: the table comes back first, then the added columns are
        /// dropped, and finally indexes and foreign keys are rebuilt on the recreated table.
        /// </summary>
        public override void Down()
        {
            // The table is recreated empty, with ServiceDbId as its identity primary key. Of the
            // nullable int columns ending in SdbId, only JobPhaseSdbId, CostTypeSdbId and
            // UnitOfMeasureSdbId get an index and a foreign key below.
            CreateTable(
                "dbo.JobPhaseCostTypes",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        VcId = c.Int(nullable: false),
                        JobPhaseVcId = c.String(),
                        JobPhaseId = c.String(),
                        CostTypeUniqueSeq = c.Int(nullable: false),
                        CostTypeVcId = c.String(),
                        JcCostTypeVcId = c.String(),
                        JcCostType = c.Int(nullable: false),
                        StandardUnitOfMeasureVcId = c.String(),
                        Id = c.Int(nullable: false),
                        UpdateNextUpload = c.Boolean(nullable: false),
                        MarkedForDeletion = c.Boolean(nullable: false),
                        Subcontract = c.Boolean(nullable: false),
                        SaveClientCreatedAt = c.DateTime(),
                        IsSaving = c.Boolean(nullable: false),
                        IsFromViewpoint = c.Boolean(nullable: false),
                        BudgetCost = c.Decimal(nullable: false, precision: 18, scale: 2),
                        BudgetUnits = c.Decimal(nullable: false, precision: 18, scale: 2),
                        BudgetStandardUnitCost = c.Decimal(nullable: false, precision: 18, scale: 2),
                        BudgetUnitOfMeasureVcId = c.String(),
                        NumberOfChanges = c.Int(nullable: false),
                        RevisedDate = c.DateTime(),
                        BudgetCodeId = c.String(),
                        Message = c.String(),
                        JobPhaseSdbId = c.Int(),
                        CostTypeSdbId = c.Int(),
                        JcCostTypeSdbId = c.Int(),
                        UnitOfMeasureSdbId = c.Int(),
                        BudgetUnitOfMeasureSdbId = c.Int(),
                        BudgetCodeSdbId = c.Int(),
                        RowVersion = c.Int(nullable: false),
                        CreateDate = c.DateTime(nullable: false),
                        ModifyDate = c.DateTime(nullable: false),
                        CreateUserSdbId = c.Int(),
                        UpdateUserSdbId = c.Int(),
                        Active = c.Boolean(nullable: false),
                        CreateUserId = c.String(),
                        UpdateUserId = c.String(),
                        CurrentMonth = c.DateTime(),
                        MonthlyMailPrintGroup = c.Int(),
                        WorkSheetHasData = c.Boolean(nullable: false),
                        RowNumber = c.Long(),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            // Dropping these columns discards any values stored in them since Up ran.
            DropColumn("dbo.JcOriginalEstimates", "PercentComplete");
            DropColumn("dbo.JcOriginalEstimates", "OriginalCommitment");
            DropColumn("dbo.JcOriginalEstimates", "MonthToDateUnits");
            DropColumn("dbo.JcOriginalEstimates", "MonthToDateDollarsPaid");
            DropColumn("dbo.JcOriginalEstimates", "MonthToDateCost");
            DropColumn("dbo.JcOriginalEstimates", "JobToDateDollarsPaid");
            DropColumn("dbo.JcOriginalEstimates", "ApprovedCommitmentChanges");
            DropColumn("dbo.JcOriginalEstimates", "JobToDateActualUnits");
            DropColumn("dbo.JcOriginalEstimates", "CommitmentInvoiced");
            DropColumn("dbo.JcOriginalEstimates", "ApprovedBudgetUnitChanges");
            DropColumn("dbo.JcOriginalEstimates", "ApprovedBudgetChanges");
            DropColumn("dbo.JcOriginalEstimates", "CurrentEstimateUnits");
            DropColumn("dbo.JcOriginalEstimates", "CurrentEstimate");
            // These indexes need the table created at the start of this method, so they must
            // follow CreateTable.
            CreateIndex("dbo.JobPhaseCostTypes", "CostTypeSdbId");
            CreateIndex("dbo.JobPhaseCostTypes", "UnitOfMeasureSdbId");
            CreateIndex("dbo.JobPhaseCostTypes", "JobPhaseSdbId");
            // Each key points its SdbId column at ServiceDbId in the principal table. Rows added
            // later must reference existing principal rows or hold NULL.
            AddForeignKey("dbo.JobPhaseCostTypes", "UnitOfMeasureSdbId", "dbo.UnitOfMeasures", "ServiceDbId");
            AddForeignKey("dbo.JobPhaseCostTypes", "JobPhaseSdbId", "dbo.JobPhases", "ServiceDbId");
            AddForeignKey("dbo.JobPhaseCostTypes", "CostTypeSdbId", "dbo.CostTypes", "ServiceDbId");
        }
    }
}
