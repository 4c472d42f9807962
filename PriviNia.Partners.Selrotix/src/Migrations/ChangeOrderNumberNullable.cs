/*
 * Makes SubcontractChangeOrderNumber in dbo.SubcontractChangeOrders accept NULL, and Down restores
 * NOT NULL.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class ChangeOrderNumberNullable : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.SubcontractChangeOrders", "SubcontractChangeOrderNumber", c => c.Int());
        }
        
        public override void Down()
        {
            // Reverting fails while any row still holds NULL in this column.
            AlterColumn("dbo.SubcontractChangeOrders", "SubcontractChangeOrderNumber", c => c.Int(nullable: false));
        }
    }
}
