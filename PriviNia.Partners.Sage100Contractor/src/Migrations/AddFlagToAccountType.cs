using System;
using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class AddFlagToAccountType : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddFlagToAccountType));
        
        string IMigrationMetadata.Id
        {
            get { return "201705022233338_AddFlagToAccountType"; }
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
            AddColumn("dbo.LedgerAccounts", "SubsidiaryType", c => c.String());
            AddColumn("dbo.LedgerAccounts", "IsSubAccount", c => c.Boolean(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.LedgerAccounts", "IsSubAccount");
            DropColumn("dbo.LedgerAccounts", "SubsidiaryType");
        }
    }
}
