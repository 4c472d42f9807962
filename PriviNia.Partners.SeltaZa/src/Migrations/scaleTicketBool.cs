/*
 * Switches the COD_Flag column of dbo.ScaleTickets from a one-character string to a boolean, and
 * reverses that change on rollback.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class scaleTicketBool : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.ScaleTickets", "COD_Flag", c => c.Boolean());
        }
        
        public override void Down()
        {
            // Restores the string column with a one-character limit, undoing the change made in
            // Up.
            AlterColumn("dbo.ScaleTickets", "COD_Flag", c => c.String(maxLength: 1));
        }
    }
}
