namespace PriviNia.Partners.Selrotix.Migrations {
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class UpdatedAndAddedPurchaseOrderEntities : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(UpdatedAndAddedPurchaseOrderEntities));
        
        string IMigrationMetadata.Id
        {
            get { return "201811280958559_UpdatedAndAddedPurchaseOrderEntities"; }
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
                "dbo.PurchaseOrderShippingLocations",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        OrganizationId = c.String(maxLength: 128),
                        Name = c.String(),
                        Address1 = c.String(),
                        Address2 = c.String(),
                        City = c.String(),
                        State = c.String(),
                        Zip = c.String(),
                        Status = c.Int(nullable: false),
                        Sequence = c.Int(nullable: false),
                        Created = c.DateTime(nullable: false, defaultValueSql: "GETUTCDATE()"),
                        Updated = c.DateTime(nullable: false),
                        InUse = c.Int(),
                        Contacts = c.Int(),
                        BulkEmail = c.Boolean(nullable: false),
                        EMail = c.String(),
                        Country = c.String(),
                        DateClosed = c.DateTime(),
                        TaxCode = c.Int(),
                        MiscDollars = c.Boolean(nullable: false),
                        CreatedSyncRunId = c.Long(),
                    })
                .PrimaryKey(t => t.ServiceDbId)
                .Index(t => new { t.OrganizationId, t.ServiceDbId }, unique: true, clustered: true, name: "AK_OrganizationId_PrimaryKey");
            
            AddColumn("dbo.CompanyGroupConfigurations", "Address", c => c.String());
            AddColumn("dbo.CompanyGroupConfigurations", "Address2", c => c.String());
            AddColumn("dbo.CompanyGroupConfigurations", "City", c => c.String());
            AddColumn("dbo.CompanyGroupConfigurations", "Country", c => c.String());
            AddColumn("dbo.CompanyGroupConfigurations", "Zip", c => c.String());
            AddColumn("dbo.CompanyGroupConfigurations", "State", c => c.String());
            AddColumn("dbo.PurchaseOrderItems", "OrderDate", c => c.DateTime());
        }
        
        public override void Down()
        {
            DropIndex("dbo.PurchaseOrderShippingLocations", "AK_OrganizationId_PrimaryKey");
            DropColumn("dbo.PurchaseOrderItems", "OrderDate");
            DropColumn("dbo.CompanyGroupConfigurations", "State");
            DropColumn("dbo.CompanyGroupConfigurations", "Zip");
            DropColumn("dbo.CompanyGroupConfigurations", "Country");
            DropColumn("dbo.CompanyGroupConfigurations", "City");
            DropColumn("dbo.CompanyGroupConfigurations", "Address2");
            DropColumn("dbo.CompanyGroupConfigurations", "Address");
            DropTable("dbo.PurchaseOrderShippingLocations");
        }
    }
}
