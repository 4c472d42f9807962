using System;
using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;
 
namespace PriviNia.Partners.Selrotix.Migrations
{
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class NullsOnDRDLNIM : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(NullsOnDRDLNIM));

        string IMigrationMetadata.Id
        {
            get { return "201612221637166_NullsOnDRDLNIM"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }

        public override void Up()
        {
            AlterColumn("dbo.PmDrawingLogRevisions", "RevisionDate", c => c.DateTime());
            AlterColumn("dbo.PmDrawingLogRevisions", "Issue", c => c.Int());
            AlterColumn("dbo.PmDrawingLogs", "DateIssued", c => c.DateTime());
            AlterColumn("dbo.PmDrawingLogs", "Issue", c => c.Int());
            AlterColumn("dbo.PmProjectIssues", "Group", c => c.Int());
            AlterColumn("dbo.PmProjectIssues", "Firm", c => c.Int());
            AlterColumn("dbo.PmProjectIssues", "InitiatingEmployeeId", c => c.Int());
            AlterColumn("dbo.PmProjectIssues", "MasterIssue", c => c.Int());
            AlterColumn("dbo.PmProjectIssues", "DateResolved", c => c.DateTime());
            AlterColumn("dbo.PmProjectIssues", "CostImpact", c => c.Decimal(precision: 18, scale: 2));
            AlterColumn("dbo.PmProjectIssues", "DaysImpact", c => c.Int());
            AlterColumn("dbo.PmProjectIssues", "RelatedFirmId", c => c.Int());
            AlterColumn("dbo.PmProjectIssues", "RelatedFirmContactId", c => c.Int());
        }
        
        public override void Down()
        {
            AlterColumn("dbo.PmProjectIssues", "RelatedFirmContactId", c => c.String());
            AlterColumn("dbo.PmProjectIssues", "RelatedFirmId", c => c.Int(nullable: false));
            AlterColumn("dbo.PmProjectIssues", "DaysImpact", c => c.Int(nullable: false));
            AlterColumn("dbo.PmProjectIssues", "CostImpact", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AlterColumn("dbo.PmProjectIssues", "DateResolved", c => c.DateTime(nullable: false));
            AlterColumn("dbo.PmProjectIssues", "MasterIssue", c => c.Int(nullable: false));
            AlterColumn("dbo.PmProjectIssues", "InitiatingEmployeeId", c => c.Int(nullable: false));
            AlterColumn("dbo.PmProjectIssues", "Firm", c => c.Int(nullable: false));
            AlterColumn("dbo.PmProjectIssues", "Group", c => c.Int(nullable: false));
            AlterColumn("dbo.PmDrawingLogs", "Issue", c => c.Int(nullable: false));
            AlterColumn("dbo.PmDrawingLogs", "DateIssued", c => c.DateTime(nullable: false));
            AlterColumn("dbo.PmDrawingLogRevisions", "Issue", c => c.Int(nullable: false));
            AlterColumn("dbo.PmDrawingLogRevisions", "RevisionDate", c => c.DateTime(nullable: false));
        }
    }
}
