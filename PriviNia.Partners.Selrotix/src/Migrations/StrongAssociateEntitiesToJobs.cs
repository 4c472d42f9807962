/*
 * Links four Pm tables to dbo.Jobs through a required Job_ServiceDbId column, adds nullable
 * VendorGroup and FirmNumber to dbo.PmProjectIssues, and drops their project, company, group and
 * firm columns. Up adds the columns, indexes them, adds the foreign keys and only then drops the
 * old columns. Down runs these steps in reverse, recreating the dropped columns empty before
 * removing the keys, indexes and new columns.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class StrongAssociateEntitiesToJobs : DbMigration
    {
        public override void Up()
        {
            // Each Job_ServiceDbId is a non-null int, so on tables that already hold rows the
            // foreign keys added below work only if those rows end up with values that match a
            // dbo.Jobs.ServiceDbId.
            AddColumn("dbo.PmDrawingLogRevisions", "Job_ServiceDbId", c => c.Int(nullable: false));
            AddColumn("dbo.PmDrawingLogs", "Job_ServiceDbId", c => c.Int(nullable: false));
            AddColumn("dbo.PmProjectIssues", "Job_ServiceDbId", c => c.Int(nullable: false));
            // These two are nullable, so existing issue rows simply get null.
            AddColumn("dbo.PmProjectIssues", "VendorGroup", c => c.Int());
            AddColumn("dbo.PmProjectIssues", "FirmNumber", c => c.Int());
            AddColumn("dbo.PmRequestForInfoes", "Job_ServiceDbId", c => c.Int(nullable: false));
            // Each link column gets an index before its foreign key, and Down drops these indexes
            // by the same table and column.
            CreateIndex("dbo.PmDrawingLogRevisions", "Job_ServiceDbId");
            CreateIndex("dbo.PmDrawingLogs", "Job_ServiceDbId");
            CreateIndex("dbo.PmProjectIssues", "Job_ServiceDbId");
            CreateIndex("dbo.PmRequestForInfoes", "Job_ServiceDbId");
            // The final true turns on cascade delete, so deleting a job also deletes the drawing
            // logs, revisions, issues and requests that point to it.
            AddForeignKey("dbo.PmDrawingLogRevisions", "Job_ServiceDbId", "dbo.Jobs", "ServiceDbId", true);
            AddForeignKey("dbo.PmDrawingLogs", "Job_ServiceDbId", "dbo.Jobs", "ServiceDbId", true);
            AddForeignKey("dbo.PmProjectIssues", "Job_ServiceDbId", "dbo.Jobs", "ServiceDbId", true);
            AddForeignKey("dbo.PmRequestForInfoes", "Job_ServiceDbId", "dbo.Jobs", "ServiceDbId", true);
            // The old columns go only after the new ones exist, and their data is not copied into
            // the job link, so it is lost.
            DropColumn("dbo.PmDrawingLogRevisions", "Project");
            DropColumn("dbo.PmDrawingLogRevisions", "Company");
            DropColumn("dbo.PmDrawingLogs", "Project");
            DropColumn("dbo.PmProjectIssues", "Project");
            DropColumn("dbo.PmProjectIssues", "Group");
            DropColumn("dbo.PmProjectIssues", "Firm");
            DropColumn("dbo.PmProjectIssues", "Company");
            DropColumn("dbo.PmRequestForInfoes", "ProjectNumber");
        }
        
        public override void Down()
        {
            // Dropped columns come back with their former types but without their old data; both
            // Company columns return as non-null ints.
            AddColumn("dbo.PmRequestForInfoes", "ProjectNumber", c => c.String());
            AddColumn("dbo.PmProjectIssues", "Company", c => c.Int(nullable: false));
            AddColumn("dbo.PmProjectIssues", "Firm", c => c.Int());
            AddColumn("dbo.PmProjectIssues", "Group", c => c.Int());
            AddColumn("dbo.PmProjectIssues", "Project", c => c.String());
            AddColumn("dbo.PmDrawingLogs", "Project", c => c.String());
            AddColumn("dbo.PmDrawingLogRevisions", "Company", c => c.Int(nullable: false));
            AddColumn("dbo.PmDrawingLogRevisions", "Project", c => c.String());
            // Foreign keys are removed before their indexes and columns, since a column cannot be
            // dropped while a constraint still depends on it.
            DropForeignKey("dbo.PmRequestForInfoes", "Job_ServiceDbId", "dbo.Jobs");
            DropForeignKey("dbo.PmProjectIssues", "Job_ServiceDbId", "dbo.Jobs");
            DropForeignKey("dbo.PmDrawingLogs", "Job_ServiceDbId", "dbo.Jobs");
            DropForeignKey("dbo.PmDrawingLogRevisions", "Job_ServiceDbId", "dbo.Jobs");
            DropIndex("dbo.PmRequestForInfoes", new[] { "Job_ServiceDbId" });
            DropIndex("dbo.PmProjectIssues", new[] { "Job_ServiceDbId" });
            DropIndex("dbo.PmDrawingLogs", new[] { "Job_ServiceDbId" });
            DropIndex("dbo.PmDrawingLogRevisions", new[] { "Job_ServiceDbId" });
            // Dropping these columns discards every job link and every VendorGroup and FirmNumber
            // value set after Up ran.
            DropColumn("dbo.PmRequestForInfoes", "Job_ServiceDbId");
            DropColumn("dbo.PmProjectIssues", "FirmNumber");
            DropColumn("dbo.PmProjectIssues", "VendorGroup");
            DropColumn("dbo.PmProjectIssues", "Job_ServiceDbId");
            DropColumn("dbo.PmDrawingLogs", "Job_ServiceDbId");
            DropColumn("dbo.PmDrawingLogRevisions", "Job_ServiceDbId");
        }
    }
}
