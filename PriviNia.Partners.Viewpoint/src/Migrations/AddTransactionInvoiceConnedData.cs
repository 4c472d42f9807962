/*
 * Creates three tenant-scoped tables on Up: Connedsendfile, Invoice and TransactionInvoice. Down
 * drops them again. Each table gets an identity integer key, nullable cmr and cmu timestamps, and
 * required TenantKey and TenantId columns. No foreign keys or indexes are declared between the
 * tables, so Down can drop them in any order.
 */
namespace PriviNia.Partners.Viewpoint.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddTransactionInvoiceConnedData : DbMigration
    {
        public override void Up()
        {
            // Every column except the key and the two tenant columns is nullable. Invoice here is
            // a fixed-length non-Unicode char(10), so a value such as A12 is stored padded with
            // seven trailing spaces. The Invoice columns of the other two tables are
            // variable-length instead.
            CreateTable(
                "ViewPointData.Connedsendfile",
                c => new
                    {
                        IdConnedSendFile = c.Int(nullable: false, identity: true),
                        ViewpointTransactionId = c.Int(),
                        Mco = c.Int(),
                        Invoice = c.String(maxLength: 10, unicode: false, fixedLength: true),
                        DateTime = c.DateTime(),
                        Email = c.String(maxLength: 50, unicode: false),
                        Idp = c.Int(),
                        Customer = c.Int(),
                        cmr = c.DateTime(),
                        cmu = c.DateTime(),
                        TenantKey = c.Long(nullable: false),
                        TenantId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.IdConnedSendFile);
            
            // InvoiceBalance is decimal(18,2), which allows up to 16 digits before the point and
            // two after, for example 1234.56. RemoveInvoiceBalance later drops this column.
            CreateTable(
                "ViewPointData.Invoice",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Mco = c.Int(nullable: false),
                        Invoice = c.String(nullable: false, maxLength: 10, unicode: false),
                        Customer = c.Int(nullable: false),
                        InvoiceBalance = c.Decimal(nullable: false, precision: 18, scale: 2),
                        cmr = c.DateTime(),
                        cmu = c.DateTime(),
                        TenantKey = c.Long(nullable: false),
                        TenantId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            // The link to a transaction and the invoice number are both required here, unlike the
            // all-nullable columns of Connedsendfile.
            CreateTable(
                "ViewPointData.TransactionInvoice",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ViewpointTransactionId = c.Int(nullable: false),
                        Mco = c.Int(nullable: false),
                        Invoice = c.String(nullable: false, maxLength: 10, unicode: false),
                        Customer = c.Int(nullable: false),
                        cmr = c.DateTime(),
                        cmu = c.DateTime(),
                        TenantKey = c.Long(nullable: false),
                        TenantId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
        }
        
        public override void Down()
        {
            DropTable("ViewPointData.TransactionInvoice");
            DropTable("ViewPointData.Invoice");
            DropTable("ViewPointData.Connedsendfile");
        }
    }
}
