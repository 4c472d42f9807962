/*
 * Adds a required integer StreamUploadMode column to the ProcessCaches table, and removes it again
 * on rollback.
 */
namespace PriviNia.Partners.Sage300Cre.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddfieldToProcessCache : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.ProcessCaches", "StreamUploadMode", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            // Dropping the column discards every value stored in it.
            DropColumn("dbo.ProcessCaches", "StreamUploadMode");
        }
    }
}
