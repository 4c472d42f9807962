/*
 * Adds a required integer StreamUploadMode column to ProcessCaches; Down drops it.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddFieldToProcessCache1 : DbMigration
    {
        public override void Up()
        {
            // nullable: false means every row must hold a value.
            AddColumn("dbo.ProcessCaches", "StreamUploadMode", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.ProcessCaches", "StreamUploadMode");
        }
    }
}
