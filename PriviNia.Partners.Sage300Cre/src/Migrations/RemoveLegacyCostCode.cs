using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;

namespace PriviNia.Partners.Sage300Cre.Migrations
{
  [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
  public sealed partial class RemoveLegacyCostCode : DbMigration, IMigrationMetadata
  {
    public override void Up()
    {
      this.DropTable("dbo.CostCode_JCM");
    }
  }
}
