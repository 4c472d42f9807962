/*
 * Entity Framework migration that adds a GL date and GL account to AP invoice headers and retypes
 * invoice date and amounts as required date and decimal columns. Down undoes these steps in
 * reverse order and restores strings.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ChangeDataTypes : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.ApInvoiceHeaders", "GlDate", c => c.DateTime());
            AddColumn("dbo.ApInvoiceHeaders", "ApGlAccount", c => c.String());
            // Amounts become required decimals with precision 18 and scale 2, such as 1234.56.
            // Existing text must convert to a number and be non-null for the change to succeed.
            AlterColumn("dbo.ApInvoiceDetails", "Amount", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AlterColumn("dbo.ApInvoiceHeaders", "InvoiceDate", c => c.DateTime(nullable: false));
            AlterColumn("dbo.ApInvoiceHeaders", "InvoiceAmount", c => c.Decimal(nullable: false, precision: 18, scale: 2));
        }
        
        public override void Down()
        {
            // Dropping the two added columns discards any data written to them since Up.
            AlterColumn("dbo.ApInvoiceHeaders", "InvoiceAmount", c => c.String());
            AlterColumn("dbo.ApInvoiceHeaders", "InvoiceDate", c => c.String());
            AlterColumn("dbo.ApInvoiceDetails", "Amount", c => c.String());
            DropColumn("dbo.ApInvoiceHeaders", "ApGlAccount");
            DropColumn("dbo.ApInvoiceHeaders", "GlDate");
        }
    }
}
