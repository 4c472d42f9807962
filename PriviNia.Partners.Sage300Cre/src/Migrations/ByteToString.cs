/*
 * Entity Framework migration: Up turns Onhold_Status into a string column, and Down turns it back
 * into a non-nullable byte.
 */
namespace PriviNia.Partners.Sage300Cre.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ByteToString : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.ApmMasterVendorTms", "Onhold_Status", c => c.String());
        }
        
        public override void Down()
        {
            // Rolling back can fail if any stored value is null or is text that won't convert to a
            // byte.
            AlterColumn("dbo.ApmMasterVendorTms", "Onhold_Status", c => c.Byte(nullable: false));
        }
    }
}
