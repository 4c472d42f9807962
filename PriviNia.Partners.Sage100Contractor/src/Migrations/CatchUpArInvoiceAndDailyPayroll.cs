/*
 * Entity Framework migration that adds an ExtendedPrice decimal column to ArInvoiceLines and two
 * string columns to DailyPayrolls, and whose Down removes exactly those three columns.
 */
namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class CatchUpArInvoiceAndDailyPayroll : DbMigration
    {
        public override void Up()
        {
            // Precision 18 with scale 2 keeps two digits after the decimal point, leaving 16
            // before it.
            AddColumn("dbo.ArInvoiceLines", "ExtendedPrice", c => c.Decimal(precision: 18, scale: 2));
            AddColumn("dbo.DailyPayrolls", "SdbToSdbKey", c => c.String());
            AddColumn("dbo.DailyPayrolls", "SourceColumnName", c => c.String());
        }
        
        public override void Down()
        {
            // The columns are dropped in the reverse of the order Up added them.
            DropColumn("dbo.DailyPayrolls", "SourceColumnName");
            DropColumn("dbo.DailyPayrolls", "SdbToSdbKey");
            DropColumn("dbo.ArInvoiceLines", "ExtendedPrice");
        }
    }
}
