/*
 * Turns MasterContracts.UniqueAttchId from a required GUID into nullable text; Down converts it
 * back and fails on any row holding null or non-GUID text.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class MissedAGuid : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.MasterContracts", "UniqueAttchId", c => c.String());
        }
        
        public override void Down()
        {
            AlterColumn("dbo.MasterContracts", "UniqueAttchId", c => c.Guid(nullable: false));
        }
    }
}
