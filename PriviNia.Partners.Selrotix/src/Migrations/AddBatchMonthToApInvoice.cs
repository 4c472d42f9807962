/*
 * Adds an optional BatchMonth date-time column to dbo.ApInvoiceVps on Up and drops it on Down.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddBatchMonthToApInvoice : DbMigration
    {
        public override void Up()
        {
            // No nullable flag is given, so the column accepts null and existing rows start
            // without a month.
            AddColumn("dbo.ApInvoiceVps", "BatchMonth", c => c.DateTime());
        }
        
        public override void Down()
        {
            DropColumn("dbo.ApInvoiceVps", "BatchMonth");
        }
    }
}
