using System;
using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
namespace PriviNia.Partners.Viewpoint.Migrations 
{ 
    public sealed partial class prod_001_PriviNiaViewpointData : DbMigration, IMigrationMetadata
    {
        /// <summary>
        /// Creates the staging table for imported JC cost rows, with its index and its link to
        /// dbo.ProjectMasters. Down removes the same objects.
        /// </summary>
        public override void Up()
        {
            // The identity key is the only key, so duplicate import rows are accepted.
            // Non-nullable columns such as BatchId and ImportStatus reject NULL inserts.
            // Decimal(18,2) keeps two places: 12.345 is stored as 12.35.
            CreateTable(
                "dbo.ImportViewpointJcCosts",
                c => new
                    {
                        ImportViewpointJcCostID = c.Int(nullable: false, identity: true),
                        PhaseGroup = c.String(),
                        Phase = c.String(),
                        JcCostType = c.String(),
                        PreviousYearUnits = c.Int(),
                        PreviousYearHours = c.String(),
                        YTDUnits = c.Decimal(nullable: false, precision: 18, scale: 2),
                        YTDHours = c.String(),
                        CurrentHours = c.String(),
                        NoChargePhase = c.Boolean(nullable: false),
                        CurrentUnits = c.Decimal(nullable: false, precision: 18, scale: 2),
                        RunningUnits = c.Decimal(nullable: false, precision: 18, scale: 2),
                        OriginalUnits = c.Decimal(nullable: false, precision: 18, scale: 2),
                        PlanUnits = c.Decimal(nullable: false, precision: 18, scale: 2),
                        Plan2Units = c.Decimal(nullable: false, precision: 18, scale: 2),
                        SourceCo = c.Int(nullable: false),
                        DateTimeCreated = c.DateTime(nullable: false),
                        DateTimeUpdated = c.DateTime(),
                        DateTimeDeleted = c.DateTime(),
                        CreatedBy = c.Int(nullable: false),
                        UpdatedBy = c.Int(nullable: false),
                        Project = c.String(),
                        DeletedBy = c.Int(nullable: false),
                        DateTimeImported = c.DateTime(),
                        DateTimeProcessed = c.DateTime(),
                        BatchId = c.Long(nullable: false),
                        ImportStatus = c.Int(nullable: false),
                        Project_ProjectMasterId = c.Int(),
                    })
                .PrimaryKey(t => t.ImportViewpointJcCostID);
            
            // Indexes the foreign-key column so that lookups by project, and the checks made when
            // a ProjectMasters row is deleted, do not scan the table.
            CreateIndex(
                "dbo.ImportViewpointJcCosts",
                new[] { "Project_ProjectMasterId" });
            
            // dbo.ProjectMasters must already exist when this runs. Any non-null value must match
            // an existing ProjectMasterId, while NULL leaves a row without a project.
            AddForeignKey(
                "dbo.ImportViewpointJcCosts",
                "Project_ProjectMasterId",
                "dbo.ProjectMasters",
                "ProjectMasterId");
        }
        
        /// <summary>
        /// Steps run in reverse of Up. The constraint goes first, then its index, then the table,
        /// which takes all imported rows with it.
        /// </summary>
        public override void Down()
        {
            DropForeignKey("dbo.ImportViewpointJcCosts", "Project_ProjectMasterId", "dbo.ProjectMasters");
            DropIndex("dbo.ImportViewpointJcCosts", new[] { "Project_ProjectMasterId" });
            DropTable("dbo.ImportViewpointJcCosts");
        }
    }
}
