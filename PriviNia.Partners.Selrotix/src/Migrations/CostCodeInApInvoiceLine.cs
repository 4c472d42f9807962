/*
 * Replaces the integer CostType column of dbo.ApInvoiceLineVps with a string CostCode column, and
 * Down swaps them back.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class CostCodeInApInvoiceLine : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.ApInvoiceLineVps", "CostCode", c => c.String());
            // No step copies CostType values into CostCode, so those values are gone once Up runs,
            // and Down cannot restore them.
            DropColumn("dbo.ApInvoiceLineVps", "CostType");
        }
        
        public override void Down()
        {
            AddColumn("dbo.ApInvoiceLineVps", "CostType", c => c.Int(nullable: false));
            DropColumn("dbo.ApInvoiceLineVps", "CostCode");
        }
    }
}
