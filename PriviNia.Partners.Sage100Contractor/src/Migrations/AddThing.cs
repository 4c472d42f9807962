using System;
using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class AddThing : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddThing));
        
        string IMigrationMetadata.Id
        {
            get { return "201704212230572_AddThing"; }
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
            AddColumn("dbo.ArInvoiceLines", "ParentApInvoiceRef", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.ArInvoiceLines", "ParentApInvoiceRef");
        }
    }
}
