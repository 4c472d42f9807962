namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class RFISyncExpansion : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(RFISyncExpansion));
        
        string IMigrationMetadata.Id
        {
            get { return "201701102234550_RFISyncExpansion"; }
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
            AddColumn("dbo.PmRequestForInfoes", "ResponseFirmKeyId", c => c.Int(nullable: false));
            AddColumn("dbo.PmRequestForInfoes", "ResponseFirmServiceDbId", c => c.Int());
            AddColumn("dbo.PmRequestForInfoes", "ResponseContactKeyId", c => c.Int(nullable: false));
            AddColumn("dbo.PmRequestForInfoes", "ResponseContactServiceDbId", c => c.Int());
            AddColumn("dbo.PmRequestForInfoes", "FirmServiceDbId", c => c.Int());
            AddColumn("dbo.PmRequestForInfoes", "FirmKeyId", c => c.Int(nullable: false));
            AddColumn("dbo.PmRequestForInfoes", "ResponsibleContactServiceDbId", c => c.Int());
            AddColumn("dbo.PmRequestForInfoes", "ResponsibleContactKeyId", c => c.Int(nullable: false));
            AddColumn("dbo.PmRequestForInfoes", "ReqFirmServiceDbId", c => c.Int());
            AddColumn("dbo.PmRequestForInfoes", "RequestingFirmKeyId", c => c.Int(nullable: false));
            AddColumn("dbo.PmRequestForInfoes", "ReqContactServiceDbId", c => c.Int());
            AddColumn("dbo.PmRequestForInfoes", "RequestingContactKeyId", c => c.Int(nullable: false));
            CreateIndex("dbo.PmRequestForInfoes", "ResponseFirmServiceDbId");
            CreateIndex("dbo.PmRequestForInfoes", "ResponseContactServiceDbId");
            CreateIndex("dbo.PmRequestForInfoes", "FirmServiceDbId");
            CreateIndex("dbo.PmRequestForInfoes", "ResponsibleContactServiceDbId");
            CreateIndex("dbo.PmRequestForInfoes", "ReqFirmServiceDbId");
            CreateIndex("dbo.PmRequestForInfoes", "ReqContactServiceDbId");
            AddForeignKey("dbo.PmRequestForInfoes", "FirmServiceDbId", "dbo.Firms", "ServiceDbId");
            AddForeignKey("dbo.PmRequestForInfoes", "ReqFirmServiceDbId", "dbo.Firms", "ServiceDbId");
            AddForeignKey("dbo.PmRequestForInfoes", "ReqContactServiceDbId", "dbo.PmFirmContacts", "ServiceDbId");
            AddForeignKey("dbo.PmRequestForInfoes", "ResponseContactServiceDbId", "dbo.PmFirmContacts", "ServiceDbId");
            AddForeignKey("dbo.PmRequestForInfoes", "ResponseFirmServiceDbId", "dbo.Firms", "ServiceDbId");
            AddForeignKey("dbo.PmRequestForInfoes", "ResponsibleContactServiceDbId", "dbo.PmFirmContacts", "ServiceDbId");
            DropColumn("dbo.PmRequestForInfoes", "Firm");
            DropColumn("dbo.PmRequestForInfoes", "ResponsibleContact");
            DropColumn("dbo.PmRequestForInfoes", "RequestingFirm");
            DropColumn("dbo.PmRequestForInfoes", "RequestingContact");
            DropColumn("dbo.PmRequestForInfoes", "ResponseFirm");
            DropColumn("dbo.PmRequestForInfoes", "ResponseContact");
        }
        
        public override void Down()
        {
            AddColumn("dbo.PmRequestForInfoes", "ResponseContact", c => c.Int(nullable: false));
            AddColumn("dbo.PmRequestForInfoes", "ResponseFirm", c => c.Int(nullable: false));
            AddColumn("dbo.PmRequestForInfoes", "RequestingContact", c => c.Int(nullable: false));
            AddColumn("dbo.PmRequestForInfoes", "RequestingFirm", c => c.Int(nullable: false));
            AddColumn("dbo.PmRequestForInfoes", "ResponsibleContact", c => c.Int(nullable: false));
            AddColumn("dbo.PmRequestForInfoes", "Firm", c => c.Int(nullable: false));
            DropForeignKey("dbo.PmRequestForInfoes", "ResponsibleContactServiceDbId", "dbo.PmFirmContacts");
            DropForeignKey("dbo.PmRequestForInfoes", "ResponseFirmServiceDbId", "dbo.Firms");
            DropForeignKey("dbo.PmRequestForInfoes", "ResponseContactServiceDbId", "dbo.PmFirmContacts");
            DropForeignKey("dbo.PmRequestForInfoes", "ReqContactServiceDbId", "dbo.PmFirmContacts");
            DropForeignKey("dbo.PmRequestForInfoes", "ReqFirmServiceDbId", "dbo.Firms");
            DropForeignKey("dbo.PmRequestForInfoes", "FirmServiceDbId", "dbo.Firms");
            DropIndex("dbo.PmRequestForInfoes", new[] { "ReqContactServiceDbId" });
            DropIndex("dbo.PmRequestForInfoes", new[] { "ReqFirmServiceDbId" });
            DropIndex("dbo.PmRequestForInfoes", new[] { "ResponsibleContactServiceDbId" });
            DropIndex("dbo.PmRequestForInfoes", new[] { "FirmServiceDbId" });
            DropIndex("dbo.PmRequestForInfoes", new[] { "ResponseContactServiceDbId" });
            DropIndex("dbo.PmRequestForInfoes", new[] { "ResponseFirmServiceDbId" });
            DropColumn("dbo.PmRequestForInfoes", "RequestingContactKeyId");
            DropColumn("dbo.PmRequestForInfoes", "ReqContactServiceDbId");
            DropColumn("dbo.PmRequestForInfoes", "RequestingFirmKeyId");
            DropColumn("dbo.PmRequestForInfoes", "ReqFirmServiceDbId");
            DropColumn("dbo.PmRequestForInfoes", "ResponsibleContactKeyId");
            DropColumn("dbo.PmRequestForInfoes", "ResponsibleContactServiceDbId");
            DropColumn("dbo.PmRequestForInfoes", "FirmKeyId");
            DropColumn("dbo.PmRequestForInfoes", "FirmServiceDbId");
            DropColumn("dbo.PmRequestForInfoes", "ResponseContactServiceDbId");
            DropColumn("dbo.PmRequestForInfoes", "ResponseContactKeyId");
            DropColumn("dbo.PmRequestForInfoes", "ResponseFirmServiceDbId");
            DropColumn("dbo.PmRequestForInfoes", "ResponseFirmKeyId");
        }
    }
}
