/*
 * Up adds string columns POItem, Mth and POTrans to PurchaseOrderReceipts and drops Month and
 * BatchSeq, and Down reverses both steps.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class UpdatedModelForPurchaseORderReceipts : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.PurchaseOrderReceipts", "POItem", c => c.String());
            AddColumn("dbo.PurchaseOrderReceipts", "Mth", c => c.String());
            AddColumn("dbo.PurchaseOrderReceipts", "POTrans", c => c.String());
            // Up copies no data, so Month and BatchSeq values are gone once these drops run.
            DropColumn("dbo.PurchaseOrderReceipts", "Month");
            DropColumn("dbo.PurchaseOrderReceipts", "BatchSeq");
        }
        
        public override void Down()
        {
            // Down undoes Up in reverse order, re-creating the dropped columns as nullable strings
            // before removing the new ones.
            AddColumn("dbo.PurchaseOrderReceipts", "BatchSeq", c => c.String());
            AddColumn("dbo.PurchaseOrderReceipts", "Month", c => c.String());
            DropColumn("dbo.PurchaseOrderReceipts", "POTrans");
            DropColumn("dbo.PurchaseOrderReceipts", "Mth");
            DropColumn("dbo.PurchaseOrderReceipts", "POItem");
        }
    }
}
