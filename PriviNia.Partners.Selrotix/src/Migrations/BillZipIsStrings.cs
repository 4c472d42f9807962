/*
 * Changes dbo.MasterContracts.BillZip from an int to a string; Down changes it back.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class BillZipIsStrings : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.MasterContracts", "BillZip", c => c.String());
        }
        
        public override void Down()
        {
            // Reverting needs every stored BillZip value to convert to an integer.
            AlterColumn("dbo.MasterContracts", "BillZip", c => c.Int());
        }
    }
}
