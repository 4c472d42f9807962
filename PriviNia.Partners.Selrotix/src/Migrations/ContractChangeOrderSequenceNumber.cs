namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class ContractChangeOrderSequenceNumber : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ContractChangeOrderSequenceNumber));
        
        string IMigrationMetadata.Id
        {
            get { return "201808020416134_ContractChangeOrderSequenceNumber"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up()
        {
            AlterColumn("dbo.ContractChangeOrders", "ApprovedChangeOrderSequence", c => c.Int());
        }
        
        public override void Down()
        {
            AlterColumn("dbo.ContractChangeOrders", "ApprovedChangeOrderSequence", c => c.Int(nullable: false));
        }
    }
}
