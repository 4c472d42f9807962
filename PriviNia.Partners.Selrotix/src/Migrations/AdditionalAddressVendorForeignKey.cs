namespace PriviNia.Partners.Selrotix.Migrations
{
    using System.Data.Entity.Migrations;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class AdditionalAddressVendorForeignKey : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AdditionalAddressVendorForeignKey));
        
        string IMigrationMetadata.Id
        {
            get { return "201902172115185_AdditionalAddressVendorForeignKey"; }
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
            RenameColumn("dbo.VendorAdditionalAddresses", "Vendor_ServiceDbId", "VendorServiceDbId");
            RenameIndex(table: "dbo.VendorAdditionalAddresses", name: "IX_Vendor_ServiceDbId", newName: "IX_VendorServiceDbId");
        }
        
        public override void Down()
        {
            RenameIndex(table: "dbo.VendorAdditionalAddresses", name: "IX_VendorServiceDbId", newName: "IX_Vendor_ServiceDbId");
            RenameColumn("dbo.VendorAdditionalAddresses", "VendorServiceDbId", "Vendor_ServiceDbId");
        }
    }
}
