using System;
using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
 
namespace PriviNia.Partners.SeltaZa.Migrations
{
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class SeltaZaNullBaseChange : DbMigration
    {
        public override void Up()
        {
            DropColumn("dbo.PaAddresses", "CompanyCode");
            DropColumn("dbo.PaContacts", "CompanyCode");
            DropColumn("dbo.PaPhones", "CompanyCode");
        }
        
        public override void Down()
        {
            AddColumn("dbo.PaPhones", "CompanyCode", c => c.String(maxLength: 3));
            AddColumn("dbo.PaContacts", "CompanyCode", c => c.String(maxLength: 3));
            AddColumn("dbo.PaAddresses", "CompanyCode", c => c.String(maxLength: 3));
        }
    }
}
