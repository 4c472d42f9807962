/*
 * Removes the UniqueAttchID column from dbo.HQAttachments, and rollback restores it as a nullable
 * string column.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class UIDNotNeeded : DbMigration
    {
        public override void Up()
        {
            DropColumn("dbo.HQAttachments", "UniqueAttchID");
        }
        
        public override void Down()
        {
            // Earlier values are not restored, so every existing row gets null.
            AddColumn("dbo.HQAttachments", "UniqueAttchID", c => c.String());
        }
    }
}
