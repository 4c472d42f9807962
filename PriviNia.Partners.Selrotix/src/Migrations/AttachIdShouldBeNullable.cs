/*
 * Makes HQAttachments.AttachmentTypeID nullable on upgrade, and makes it required again on
 * downgrade.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AttachIdShouldBeNullable : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.HQAttachments", "AttachmentTypeID", c => c.Int());
        }
        
        public override void Down()
        {
            // Fails if any row holds a null by then.
            AlterColumn("dbo.HQAttachments", "AttachmentTypeID", c => c.Int(nullable: false));
        }
    }
}
