namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class AddedSourceFileFields : DbMigration, System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata
    {
        private readonly global::System.Resources.ResourceManager Resources = new global::System.Resources.ResourceManager(typeof(AddedSourceFileFields));
        
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Id
        {
            get { return "201612010150314_AddedSourceFileFields"; }
        }
        
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string System.Data.Entity.Migrations.Infrastructure.IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up()
        {
            AddColumn("dbo.ApInvoiceDetails", "SourceFilename", c => c.String());
            AddColumn("dbo.ApInvoiceHeaders", "SourceFilename", c => c.String());
            AddColumn("dbo.PreTimeCardImports", "SourceFilename", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.PreTimeCardImports", "SourceFilename");
            DropColumn("dbo.ApInvoiceHeaders", "SourceFilename");
            DropColumn("dbo.ApInvoiceDetails", "SourceFilename");
        }
    }
}
