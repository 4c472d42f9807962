/*
 * Adds FileExtension and a required RelatedRecordServiceDbId column to dbo.HQAttachments; Down
 * drops both in reverse order.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class RelatedSdbIdOnHQAtts : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.HQAttachments", "FileExtension", c => c.String());
            // Non-nullable, so existing rows get the int default of zero.
            AddColumn("dbo.HQAttachments", "RelatedRecordServiceDbId", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.HQAttachments", "RelatedRecordServiceDbId");
            DropColumn("dbo.HQAttachments", "FileExtension");
        }
    }
}
