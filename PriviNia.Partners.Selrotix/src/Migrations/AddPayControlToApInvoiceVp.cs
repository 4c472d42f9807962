namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class AddPayControlToApInvoiceVp : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddPayControlToApInvoiceVp));
        
        string IMigrationMetadata.Id
        {
            get { return "201806191529337_AddPayControlToApInvoiceVp"; }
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
            AddColumn("dbo.ApInvoiceVps", "PayControl", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.ApInvoiceVps", "PayControl");
        }
    }
}
