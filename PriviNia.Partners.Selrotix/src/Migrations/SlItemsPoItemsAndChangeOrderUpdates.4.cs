/*
 * Entity Framework migration whose Up and Down steps make no schema changes when applied or
 * reverted.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class SlItemsPoItemsAndChangeOrderUpdates : DbMigration
    {
        public override void Up()
        {

        }
        
        public override void Down()
        {

        }
    }
}
