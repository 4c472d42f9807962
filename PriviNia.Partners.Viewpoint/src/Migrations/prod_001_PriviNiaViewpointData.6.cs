namespace PriviNia.Partners.Viewpoint.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Data.Entity.Infrastructure.Annotations;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed partial class prod_001_PriviNiaViewpointData : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            CreateTable(
                "prod.PriviNiaViewpointData",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Name = c.String(),
                        VendorId = c.Int(nullable: false),
                        Email = c.String(),
                        Address = c.String(),
                        City = c.String(),
                        State = c.String(),
                        Zip = c.String(),
                        PhoneNumber = c.Decimal(precision: 18, scale: 2),
                        Fax = c.Decimal(precision: 18, scale: 2),
                        ContactName = c.String(),
                        ErpGroupId = c.Int(),
                        ErpBranchId = c.Int(),
                        ErpCompanyId = c.Int(),
                        ViewpointUpdatedDate = c.DateTime(),
                        LastSynchDate = c.DateTime(),
                        Status = c.String(),
                        ClaimSynchCt = c.Int(nullable: false),
                        InsertedDate = c.DateTime(),
                        UpdatedDate = c.DateTime(),
                        RowVersion2 = c.Long(nullable: false),
                        GsInt32 = c.Int(nullable: false),
                        ErpVendorId = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "prod.PriviNiaViewpointData_Audit",
                c => new
                    {
                        AuditUserId = c.Int(nullable: false, identity: true),
                        Description = c.String(),
                        Name = c.String(),
                        BranchNumber = c.String(nullable: false, maxLength: 1, fixedLength: true, unicode: false),
                        AuditId = c.Int(nullable: false),
                        Status = c.String(),
                        PhoneNumber = c.Decimal(nullable: false, precision: 18, scale: 2),
                        Fax = c.Decimal(nullable: false, precision: 18, scale: 2),
                        ClaimSynchCt = c.Int(nullable: false),
                        InsertedDate = c.DateTime(),
                        UpdatedDate = c.DateTime(),
                        RowVersion2 = c.Long(nullable: false),
                        GsInt32 = c.Int(nullable: false),
                        ErpVendorId = c.Int(),
                    })
                .PrimaryKey(t => new { t.AuditUserId, t.AuditId });
            
        }
        
        public override void Down()
        {
            DropTable("prod.PriviNiaViewpointData_Audit");
            DropTable("prod.PriviNiaViewpointData");
        }
    }
}
