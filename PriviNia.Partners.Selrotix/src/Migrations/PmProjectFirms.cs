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
    public sealed class PmProjectFirms : DbMigration, IMigrationMetadata {
        private readonly ResourceManager Resources = new ResourceManager(typeof (PmProjectFirms));

        string IMigrationMetadata.Id
        {
            get { return "201612282332354_PmProjectFirms"; }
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
            CreateTable(
                "dbo.PmProjectFirms",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        Firm = c.String(),
                        Contract = c.Int(nullable: false),
                        PMFirm = c.Int(nullable: false),
                        PMProject = c.Int(nullable: false),
                        Sequence = c.Int(nullable: false),
                        PMProjectTitle = c.String(),
                        Market = c.String(),
                        InactiveProject = c.Boolean(nullable: false),
                        InactiveContract = c.Boolean(nullable: false),
                        EstimatingProject = c.Boolean(nullable: false),
                        Template = c.Int(nullable: false),
                        AttachmentID = c.Int(nullable: false),
                        Created = c.DateTime(nullable: false),
                        Updated = c.DateTime(nullable: false),
                        UpdateUserID = c.Int(),
                        CreateUserID = c.Int(),
                        TimeStamp = c.DateTime(),
                        KeyID = c.Long(),
                    })
                .PrimaryKey(t => t.ServiceDbId);
        }
        
        public override void Down()
        {
            DropTable("dbo.PmProjectFirms");
        }
    }
}
