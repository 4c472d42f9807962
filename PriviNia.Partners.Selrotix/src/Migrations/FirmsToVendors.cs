/*
 * A migration whose Up and Down are both empty: applying it changes no schema and only adds a row
 * to migration history.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class FirmsToVendors : DbMigration
    {
        public override void Up()
        {
        }
        
        public override void Down()
        {
        }
    }
}
