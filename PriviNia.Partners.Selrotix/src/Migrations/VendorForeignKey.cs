/*
 * Adds an integer column SdbVendorId to dbo.Firms, indexes it and ties it by foreign key to
 * dbo.Vendors.ServiceDbId; Down undoes these steps in reverse order.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class VendorForeignKey : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Firms", "SdbVendorId", c => c.Int());
            CreateIndex("dbo.Firms", "SdbVendorId");
            AddForeignKey("dbo.Firms", "SdbVendorId", "dbo.Vendors", "ServiceDbId");
        }
        
        public override void Down()
        {
            // The constraint goes first, since the column cannot be dropped while a foreign key
            // still references it.
            DropForeignKey("dbo.Firms", "SdbVendorId", "dbo.Vendors");
            DropIndex("dbo.Firms", new[] { "SdbVendorId" });
            DropColumn("dbo.Firms", "SdbVendorId");
        }
    }
}
