/*
 * Adds ProjectNumber as nullable text and Company as a required int to PmProjectIssues, and
 * downgrade drops both in reverse order.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ProjectNumberOnIssueAsWell : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.PmProjectIssues", "ProjectNumber", c => c.String());
            // Because the column is non-nullable, every existing row must receive a value when it
            // is added.
            AddColumn("dbo.PmProjectIssues", "Company", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.PmProjectIssues", "Company");
            DropColumn("dbo.PmProjectIssues", "ProjectNumber");
        }
    }
}
