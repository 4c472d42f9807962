/*
 * Changes dbo.MasterContracts.UniqueAttchID from a string to a required Guid; Down restores the
 * string.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class GuidNotString : DbMigration
    {
        public override void Up()
        {
            // Existing rows must hold valid GUID text and no nulls.
            AlterColumn("dbo.MasterContracts", "UniqueAttchID", c => c.Guid(nullable: false));
        }
        
        public override void Down()
        {
            AlterColumn("dbo.MasterContracts", "UniqueAttchID", c => c.String());
        }
    }
}
