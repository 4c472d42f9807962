/*
 * Switches PmRequestForInfoes.ResponseContactKeyId between nullable and required.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class NullableContactResp : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.PmRequestForInfoes", "ResponseContactKeyId", c => c.Int());
        }
        
        public override void Down()
        {
            // Reverting fails if any row still holds null in this column.
            AlterColumn("dbo.PmRequestForInfoes", "ResponseContactKeyId", c => c.Int(nullable: false));
        }
    }
}
