namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class BatchDateOnCommitments : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(BatchDateOnCommitments));
        
        string IMigrationMetadata.Id
        {
            get { return "201807261510250_BatchDateOnCommitments"; }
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
            AddColumn("dbo.PurchaseOrders", "BatchDate", c => c.DateTime());
            AddColumn("dbo.Subcontracts", "BatchDate", c => c.DateTime());
        }
        
        public override void Down()
        {
            DropColumn("dbo.Subcontracts", "BatchDate");
            DropColumn("dbo.PurchaseOrders", "BatchDate");
        }
    }
}
