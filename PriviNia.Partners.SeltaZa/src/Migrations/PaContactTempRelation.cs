using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
 
namespace PriviNia.Partners.SeltaZa.Migrations
{
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class PaContactTempRelation : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.CrContacts", "PaContactServiceDbId", c => c.Int());
            AddColumn("dbo.PaAddresses", "PaContactServiceDbId", c => c.Int());
            AddColumn("dbo.PaPhones", "PaContactServiceDbId", c => c.Int());
        }
        
        public override void Down()
        {
            DropColumn("dbo.PaPhones", "PaContactServiceDbId");
            DropColumn("dbo.PaAddresses", "PaContactServiceDbId");
            DropColumn("dbo.CrContacts", "PaContactServiceDbId");
        }
    }
}
