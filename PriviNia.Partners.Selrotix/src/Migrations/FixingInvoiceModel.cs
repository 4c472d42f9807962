namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class FixingInvoiceModel : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(FixingInvoiceModel));
        
        string IMigrationMetadata.Id
        {
            get { return "201902071207261_FixingInvoiceModel"; }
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
            AlterColumn("dbo.ApTransactionHeaders", "KeyId", c => c.Long(nullable: false));
        }
        
        public override void Down()
        {
            AlterColumn("dbo.ApTransactionHeaders", "KeyId", c => c.Int(nullable: false));
        }
    }
}
