/*
 * Switches the VendorCode column of the Subcontracts table to a non-nullable int on Up and back to
 * a string column on Down.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    /// <summary>
    /// VendorCode is now an int
    /// </summary>
    public partial class subsVendorCodeInt : DbMigration
    {
        public override void Up()
        {
            // The first false makes the column non-nullable; the second keeps it from being an
            // identity column.
            this.AlterColumn("dbo.Subcontracts", "VendorCode", c => c.Int(false, false, null, null, null, null, null));
        }
        
        public override void Down()
        {
            this.AlterColumn("dbo.Subcontracts", "VendorCode", c => c.String());
        }
    }
}
