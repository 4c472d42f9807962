using System;
using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
 
namespace PriviNia.Partners.SeltaZa.Migrations
{
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class AddPrEmpUDF : DbMigration
    {
        public override void Up()
        {
            CreateTable(
                "dbo.PrEmpUserDefinedFields",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        Etype = c.String(maxLength: 300),
                        Description = c.String(),
                        UdfMask = c.String(),
                        Value = c.String(),
                        Id = c.Int(nullable: false),
                        CompanyCode = c.String(maxLength: 3),
                        UdfLongName = c.String(maxLength: 300),
                        CreatedDate = c.DateTime(nullable: false),
                        UpdatedDate = c.DateTime(nullable: false),
                        Enabled = c.Int(),
                        Deleted = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
        }
        
        public override void Down()
        {
            DropTable("dbo.PrEmpUserDefinedFields");
        }
    }
}
