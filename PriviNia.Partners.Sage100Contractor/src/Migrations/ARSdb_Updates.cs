namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public class ARSdb_Updates : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ARSdb_Updates));
        
        string IMigrationMetadata.Id
        {
            get { return "201710180957127_ARSdb_Updates"; }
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
            AddColumn("dbo.ArInvoiceLines", "ParentArInvoiceRef", c => c.String());
            DropColumn("dbo.ArInvoiceLines", "ParentApInvoiceRef");
        }
        
        public override void Down()
        {
            AddColumn("dbo.ArInvoiceLines", "ParentApInvoiceRef", c => c.String());
            DropColumn("dbo.ArInvoiceLines", "ParentArInvoiceRef");
        }
    }
}
