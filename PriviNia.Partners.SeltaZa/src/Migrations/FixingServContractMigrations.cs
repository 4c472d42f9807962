/*
 * Empty migration: Up and Down change no schema, so applying it only adds its history entry.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class FixingServContractMigrations : DbMigration
    {
        public override void Up()
        {
        }
        
        public override void Down()
        {
        }
    }
}
