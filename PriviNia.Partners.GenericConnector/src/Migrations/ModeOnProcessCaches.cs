/*
 * Adds a nullable integer StreamUploadMode column to dbo.ProcessCaches, leaving existing rows
 * null; Down drops it.
 */
using System.Data.Entity.Migrations;

namespace PriviNia.Partners.GenericConnector.Migrations
{
    public partial class ModeOnProcessCaches : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.ProcessCaches", "StreamUploadMode", c => c.Int());
        }
        
        public override void Down()
        {
            DropColumn("dbo.ProcessCaches", "StreamUploadMode");
        }
    }
}
