/*
 * Schema migration that adds a non-nullable UploadDateUtc timestamp and a Processed flag to the
 * ProcessCaches table, and drops both on revert.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddFieldToProcessCache : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.ProcessCaches", "UploadDateUtc", c => c.DateTime(nullable: false));
            // The positional false is the nullable argument, so Processed is a non-nullable
            // column.
            AddColumn("dbo.ProcessCaches", "Processed", c => c.Boolean(false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.ProcessCaches", "Processed");
            DropColumn("dbo.ProcessCaches", "UploadDateUtc");
        }
    }
}
