/*
 * Schema migration that adds four string columns, two to Customers and two to WorkOrderAddresses,
 * with Down undoing Up.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class WorkOrderAddressAndCustomerAdditionalFields : DbMigration
    {
        public override void Up()
        {
            // String() with no options makes nullable columns, so existing rows simply get null.
            AddColumn("dbo.Customers", "SalesTaxCode", c => c.String());
            AddColumn("dbo.Customers", "TermsCode", c => c.String());
            AddColumn("dbo.WorkOrderAddresses", "ShipToCustomerCode", c => c.String());
            AddColumn("dbo.WorkOrderAddresses", "Status", c => c.String());
        }
        
        public override void Down()
        {
            // Drops in the reverse order of Up, and any values stored in these columns are lost.
            DropColumn("dbo.WorkOrderAddresses", "Status");
            DropColumn("dbo.WorkOrderAddresses", "ShipToCustomerCode");
            DropColumn("dbo.Customers", "TermsCode");
            DropColumn("dbo.Customers", "SalesTaxCode");
        }
    }
}
