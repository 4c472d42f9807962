/*
 * Widens PmFirmContacts.KeyId to an optional 64-bit integer and restores the required 32-bit type
 * on rollback.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class PMFirmsPartDue : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.PmFirmContacts", "KeyId", c => c.Long());
        }
        
        public override void Down()
        {
            // Rollback needs every KeyId to be non-null and within 32-bit range.
            AlterColumn("dbo.PmFirmContacts", "KeyId", c => c.Int(nullable: false));
        }
    }
}
