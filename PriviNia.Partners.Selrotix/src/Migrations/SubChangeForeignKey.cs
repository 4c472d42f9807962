namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    using System.CodeDom.Compiler;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class SubChangeForeignKey : DbMigration
    {
        public override void Up()
        {
            Sql(@"Update dbo.SubcontractChangeOrders  SET SubcontractChangeOrderHeader_ServiceDbId = SubcontractChangeOrderHeaderSdbId ");
            DropColumn("dbo.SubcontractChangeOrders", "SubcontractChangeOrderHeaderSdbId");
            RenameColumn(table: "dbo.SubcontractChangeOrders", name: "SubcontractChangeOrderHeader_ServiceDbId", newName: "SubcontractChangeOrderHeaderSdbId");
            RenameIndex(table: "dbo.SubcontractChangeOrders", name: "IX_SubcontractChangeOrderHeader_ServiceDbId", newName: "IX_SubcontractChangeOrderHeaderSdbId");
        }
        
        public override void Down()
        {
            RenameIndex(table: "dbo.SubcontractChangeOrders", name: "IX_SubcontractChangeOrderHeaderSdbId", newName: "IX_SubcontractChangeOrderHeader_ServiceDbId");
            RenameColumn(table: "dbo.SubcontractChangeOrders", name: "SubcontractChangeOrderHeaderSdbId", newName: "SubcontractChangeOrderHeader_ServiceDbId");
            AddColumn("dbo.SubcontractChangeOrders", "SubcontractChangeOrderHeaderSdbId", c => c.Int());
            Sql(@"Update dbo.SubcontractChangeOrders  SET  SubcontractChangeOrderHeaderSdbId = SubcontractChangeOrderHeader_ServiceDbId ");
        }
    }
}
