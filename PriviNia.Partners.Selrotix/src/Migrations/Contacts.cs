/*
 * Switches the responding-firm link on dbo.PmRequestForInfoes. The service id column and its index
 * are renamed, which keeps their data, while the key id column is replaced by a new non-nullable
 * int column.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class Contacts : DbMigration
    {
        public override void Up()
        {
            RenameColumn("dbo.PmRequestForInfoes", "ResponseFirmServiceDbId", "RespondingFirmServiceDbId");
            RenameIndex(table: "dbo.PmRequestForInfoes", name: "IX_ResponseFirmServiceDbId", newName: "IX_RespondingFirmServiceDbId");
            AddColumn("dbo.PmRequestForInfoes", "RespondingFirmKeyId", c => c.Int(nullable: false));
            // Dropping the old key id column discards its values, since nothing copies them into
            // the new column first.
            DropColumn("dbo.PmRequestForInfoes", "ResponseFirmKeyId");
        }
        
        /// <summary>
        /// Undoes Up step by step in reverse order.
        /// </summary>
        public override void Down()
        {
            AddColumn("dbo.PmRequestForInfoes", "ResponseFirmKeyId", c => c.Int(nullable: false));
            DropColumn("dbo.PmRequestForInfoes", "RespondingFirmKeyId");
            RenameIndex(table: "dbo.PmRequestForInfoes", name: "IX_RespondingFirmServiceDbId", newName: "IX_ResponseFirmServiceDbId");
            RenameColumn("dbo.PmRequestForInfoes", "RespondingFirmServiceDbId", "ResponseFirmServiceDbId");
        }
    }
}
