namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class FirmNameChange : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(FirmNameChange));
        
        string IMigrationMetadata.Id
        {
            get { return "201701131724332_FirmNameChange"; }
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
            RenameColumn("dbo.PmRequestForInfoes", "FirmServiceDbId", "OwningFirmServiceDbId");
            RenameIndex("dbo.PmRequestForInfoes", "IX_FirmServiceDbId", "IX_OwningFirmServiceDbId");
            AddColumn("dbo.PmRequestForInfoes", "OwningFirmKeyId", c => c.Int(nullable: false));
            DropColumn("dbo.PmRequestForInfoes", "FirmKeyId");
        }
        
        public override void Down()
        {
            AddColumn("dbo.PmRequestForInfoes", "FirmKeyId", c => c.Int(nullable: false));
            DropColumn("dbo.PmRequestForInfoes", "OwningFirmKeyId");
            RenameIndex("dbo.PmRequestForInfoes", "IX_OwningFirmServiceDbId", "IX_FirmServiceDbId");
            RenameColumn("dbo.PmRequestForInfoes", "OwningFirmServiceDbId", "FirmServiceDbId");
        }
    }
}
