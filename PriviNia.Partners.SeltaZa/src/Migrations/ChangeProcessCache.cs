/*
 * Schema migration that replaces the From and To integer columns of ProcessCaches with a single
 * non-nullable Count column.
 */
namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class ChangeProcessCache : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.ProcessCaches", "Count", c => c.Int(nullable: false));
            DropColumn("dbo.ProcessCaches", "From");
            DropColumn("dbo.ProcessCaches", "To");
        }
        
        public override void Down()
        {
            // Down re-creates To and From as non-nullable ints, but it cannot bring back the
            // values that Up dropped.
            AddColumn("dbo.ProcessCaches", "To", c => c.Int(nullable: false));
            AddColumn("dbo.ProcessCaches", "From", c => c.Int(nullable: false));
            DropColumn("dbo.ProcessCaches", "Count");
        }
    }
}
