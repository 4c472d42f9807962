/*
 * Defines a schema migration that adds a VendorAdditionalAddresses table linked to Vendors and
 * removes it again. Up builds the table with its key, a foreign key and two indexes; Down undoes
 * those steps in reverse, dropping the foreign key and indexes before the table itself.
 */
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Builders;

namespace PriviNia.Partners.Selrotix.Migrations
{
    
    public partial class AddVendorAdditionalAddress : DbMigration
    {
        public override void Up()
        {
            // Vendor_ServiceDbId is the only column tied to dbo.Vendors and it is nullable, so an
            // address row can exist without a vendor; ServiceDbId is an identity key, and the
            // unique clustered index pairs it with OrganizationId.
            CreateTable(
                "dbo.VendorAdditionalAddresses",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        OrganizationId = c.Int(nullable: false),
                        VendorId = c.Int(nullable: false),
                        Status = c.Int(nullable: false),
                        Code = c.String(),
                        Name = c.String(),
                        Line1 = c.String(),
                        Line2 = c.String(),
                        City = c.String(),
                        State = c.String(),
                        Zip = c.String(),
                        Country = c.String(),
                        SourceId = c.Guid(),
                        IsDeleted = c.Boolean(),
                        Editor = c.Int(nullable: false),
                        Creator = c.Int(nullable: false),
                        CreatedDate = c.DateTime(nullable: false),
                        LastUpdatedDate = c.DateTime(nullable: false),
                        ChecksumMatch = c.Int(),
                        AccessTokenExpiration = c.Int(),
                        IsEnabled = c.Boolean(nullable: false),
                        RemitAddress = c.String(),
                        RemitCity = c.String(),
                        ValidatedDate = c.DateTime(),
                        ValidateAttempts = c.Int(),
                        IsValidated = c.Boolean(nullable: false),
                        TokenRefreshed = c.Long(),
                        Vendor_ServiceDbId = c.Int(),
                    })
                .PrimaryKey(t => t.ServiceDbId)
                .ForeignKey("dbo.Vendors", t => t.Vendor_ServiceDbId)
                .Index(t => new { t.OrganizationId, t.ServiceDbId }, name: "AK_OrganizationId_PrimaryKey", unique: true, clustered: true)
                .Index(t => t.Vendor_ServiceDbId);
            
        }
        
        public override void Down()
        {
            // The foreign key is removed first, so the constraint on Vendor_ServiceDbId is gone
            // before its index and the table are dropped.
            DropForeignKey("dbo.VendorAdditionalAddresses", "Vendor_ServiceDbId", "dbo.Vendors");
            DropIndex("dbo.VendorAdditionalAddresses", new[] { "Vendor_ServiceDbId" });
            // This index is dropped by its name because Up gave it the explicit name
            // AK_OrganizationId_PrimaryKey, while the other index is identified by its column.
            DropIndex("dbo.VendorAdditionalAddresses", "AK_OrganizationId_PrimaryKey");
            DropTable("dbo.VendorAdditionalAddresses");
        }
    }
}
