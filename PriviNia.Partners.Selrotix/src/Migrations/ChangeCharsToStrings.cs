/*
 * Adds two nullable string columns, MiddleInit and PrefMethod, to dbo.PmFirmContacts, and Down
 * drops them again, discarding any values stored there.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ChangeCharsToStrings : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.PmFirmContacts", "MiddleInit", c => c.String());
            AddColumn("dbo.PmFirmContacts", "PrefMethod", c => c.String());
        }
        
        public override void Down()
        {
            // Columns are dropped in the reverse of the order Up added them.
            DropColumn("dbo.PmFirmContacts", "PrefMethod");
            DropColumn("dbo.PmFirmContacts", "MiddleInit");
        }
    }
}
