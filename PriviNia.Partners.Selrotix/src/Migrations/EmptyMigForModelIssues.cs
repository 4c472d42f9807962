/*
 * Changes no schema: Up and Down are empty, so applying it only records the migration.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class EmptyMigForModelIssues : DbMigration
    {
        public override void Up()
        {
        }
        
        public override void Down()
        {
        }
    }
}
