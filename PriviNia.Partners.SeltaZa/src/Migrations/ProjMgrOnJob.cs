/*
 * An Entity Framework migration that adds a Project_Manager text column to dbo.Jobs and drops it
 * on revert.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ProjMgrOnJob : DbMigration
    {
        public override void Up()
        {
            // The column is nullable, so rows that already exist get null.
            AddColumn("dbo.Jobs", "Project_Manager", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.Jobs", "Project_Manager");
        }
    }
}
