using System;
using System.CodeDom.Compiler;
using System.Data.Entity;
using System.Data.Entity.Infrastructure.Annotations;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Builders;
using System.Data.Entity.Migrations.Infrastructure;
using System.Data.Entity.Migrations.Model;
using System.Resources;

namespace PriviNia.Partners.Selrotix.Migrations {
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class AddTransactionAccountToEquipmentUsage : DbMigration, IMigrationMetadata {
        private readonly ResourceManager Resources = new ResourceManager(typeof (AddTransactionAccountToEquipmentUsage));

        string IMigrationMetadata.Id
        {
            get { return "201701041910433_AddTransactionAccountToEquipmentUsage"; }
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
            AddColumn("dbo.EquipmentUsages", "TransactionAccount", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.EquipmentUsages", "TransactionAccount");
        }
    }
}
