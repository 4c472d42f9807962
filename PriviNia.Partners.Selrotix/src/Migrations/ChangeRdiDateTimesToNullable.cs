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
    public sealed class ChangeRdiDateTimesToNullable : DbMigration, IMigrationMetadata {
        private readonly ResourceManager Resources = new ResourceManager(typeof (ChangeRdiDateTimesToNullable));

        string IMigrationMetadata.Id
        {
            get { return "201612232120230_ChangeRdiDateTimesToNullable"; }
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
            AlterColumn("dbo.PmRequestForInfoes", "DateDue", c => c.DateTime());
            AlterColumn("dbo.PmRequestForInfoes", "DateSent", c => c.DateTime());
            AlterColumn("dbo.PmRequestForInfoes", "DateRecd", c => c.DateTime());
        }
        
        public override void Down()
        {
            AlterColumn("dbo.PmRequestForInfoes", "DateRecd", c => c.DateTime(nullable: false));
            AlterColumn("dbo.PmRequestForInfoes", "DateSent", c => c.DateTime(nullable: false));
            AlterColumn("dbo.PmRequestForInfoes", "DateDue", c => c.DateTime(nullable: false));
        }
    }
}
