/*
 * Adds a migration step whose empty Up and Down change no schema.
 */
namespace PriviNia.Partners.Sage300Cre.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class UpdateTheDatabase : DbMigration
    {
        public override void Up()
        {
        }
        
        public override void Down()
        {
        }
    }
}
