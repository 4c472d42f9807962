namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class AddCostCenterToJobs : DbMigration
    {
        public override void Up() =>
            AddColumn("dbo.Jobs", "CostCenter", c => c.String());
        
        public override void Down() =>
            DropColumn("dbo.Jobs", "CostCenter");
    }
}
