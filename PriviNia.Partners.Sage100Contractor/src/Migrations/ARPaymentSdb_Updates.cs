/*
 * Changes the types of eleven columns in ArInvoices and ArInvoiceLines. Up makes money fields
 * decimals, dates DateTime, and the period and year fields int; Down turns the same columns back
 * into strings.
 */
namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class ARPaymentSdb_Updates : DbMigration
    {
        public override void Up()
        {
            // Precision 18 with scale 2 leaves 16 digits before the decimal point and two after
            // it, so 1234.5 is held as 1234.50.
            AlterColumn("dbo.ArInvoiceLines", "UnitPrice", c => c.Decimal(precision: 18, scale: 2));
            AlterColumn("dbo.ArInvoices", "InvoiceDate", c => c.DateTime());
            AlterColumn("dbo.ArInvoices", "DueDate", c => c.DateTime());
            AlterColumn("dbo.ArInvoices", "DiscountDate", c => c.DateTime());
            AlterColumn("dbo.ArInvoices", "Retention", c => c.Decimal(precision: 18, scale: 2));
            AlterColumn("dbo.ArInvoices", "PaidAmount", c => c.Decimal(precision: 18, scale: 2));
            AlterColumn("dbo.ArInvoices", "InvoiceTotal", c => c.Decimal(precision: 18, scale: 2));
            // No nullable flag is given, so this column follows the Entity Framework default, as
            // every column altered here does.
            AlterColumn("dbo.ArInvoices", "AccountingPeriod", c => c.Int());
            AlterColumn("dbo.ArInvoices", "EntryDate", c => c.DateTime());
            AlterColumn("dbo.ArInvoices", "PaidTotal", c => c.Decimal(precision: 18, scale: 2));
            AlterColumn("dbo.ArInvoices", "PostingYear", c => c.Int());
        }
        
        public override void Down()
        {
            // Runs when rolling back past this migration; it goes through Up's columns in reverse
            // order, last change first.
            AlterColumn("dbo.ArInvoices", "PostingYear", c => c.String());
            AlterColumn("dbo.ArInvoices", "PaidTotal", c => c.String());
            AlterColumn("dbo.ArInvoices", "EntryDate", c => c.String());
            AlterColumn("dbo.ArInvoices", "AccountingPeriod", c => c.String());
            AlterColumn("dbo.ArInvoices", "InvoiceTotal", c => c.String());
            AlterColumn("dbo.ArInvoices", "PaidAmount", c => c.String());
            AlterColumn("dbo.ArInvoices", "Retention", c => c.String());
            AlterColumn("dbo.ArInvoices", "DiscountDate", c => c.String());
            AlterColumn("dbo.ArInvoices", "DueDate", c => c.String());
            AlterColumn("dbo.ArInvoices", "InvoiceDate", c => c.String());
            AlterColumn("dbo.ArInvoiceLines", "UnitPrice", c => c.String());
        }
    }
}
