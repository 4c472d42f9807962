/*
 * Adds a nullable integer StreamUploadMode column to dbo.ProcessCaches, and Down removes it again.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddUploadTypeToProcessCache : DbMigration
    {
        public override void Up()
        {
            // No default is given, so existing rows get NULL.
            AddColumn("dbo.ProcessCaches", "StreamUploadMode", c => c.Int());
        }
        
        public override void Down()
        {
            DropColumn("dbo.ProcessCaches", "StreamUploadMode");
        }
    }
}
