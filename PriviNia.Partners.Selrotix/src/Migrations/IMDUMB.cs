/*
 * Replaces the KeyFieldId column of dbo.HQAttachments with KeyField, and does the reverse on
 * rollback.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class IMDUMB : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.HQAttachments", "KeyField", c => c.String());
            // Values are not copied across, so existing KeyFieldId data is lost.
            DropColumn("dbo.HQAttachments", "KeyFieldId");
        }
        
        public override void Down()
        {
            AddColumn("dbo.HQAttachments", "KeyFieldId", c => c.String());
            DropColumn("dbo.HQAttachments", "KeyField");
        }
    }
}
