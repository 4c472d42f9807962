namespace PriviNia.Partners.SeltaZa.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class AddedLocationAndEquipmentTypeFKOnEquipmentAndEmployee : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddedLocationAndEquipmentTypeFKOnEquipmentAndEmployee));
        
        string IMigrationMetadata.Id
        {
            get { return "201710032009519_AddedLocationAndEquipmentTypeFKOnEquipmentAndEmployee"; }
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
                "dbo.EquipmentTypes",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        ServiceId = c.String(),
                        Active = c.Int(nullable: false),
                        Code = c.String(maxLength: 3),
                        Name = c.String(maxLength: 300),
                        CreateUtc = c.DateTime(nullable: false),
                        LastModifiedUtc = c.DateTime(nullable: false),
                        SyncDeleted = c.Int(),
                        SyncSkipCreate = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            CreateTable(
                "dbo.Locations",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        ServiceId = c.String(),
                        Active = c.Int(nullable: false),
                        Code = c.String(maxLength: 3),
                        Name = c.String(maxLength: 300),
                        CreateUtc = c.DateTime(nullable: false),
                        LastModifiedUtc = c.DateTime(nullable: false),
                        SyncDeleted = c.Int(),
                        SyncSkipCreate = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
            AddColumn("dbo.Employees", "PrDepartmentSdbId", c => c.Int());
            AddColumn("dbo.Employees", "UnionSdbId", c => c.Int());
            AddColumn("dbo.Employees", "WageClassSdbId", c => c.Int());
            AddColumn("dbo.Employees", "SupervisorSdbId", c => c.Int());
            AddColumn("dbo.Equipments", "LocationSdbId", c => c.Int());
            AddColumn("dbo.Equipments", "EquipmentTypeSdbId", c => c.Int());
            AddColumn("dbo.Equipments", "GlDepartmentSdbId", c => c.Int());
            AddColumn("dbo.Equipments", "CostCenterSdbId", c => c.Int());
            CreateIndex("dbo.Employees", "PrDepartmentSdbId");
            CreateIndex("dbo.Employees", "UnionSdbId");
            CreateIndex("dbo.Employees", "WageClassSdbId");
            CreateIndex("dbo.Employees", "SupervisorSdbId");
            CreateIndex("dbo.Equipments", "LocationSdbId");
            CreateIndex("dbo.Equipments", "EquipmentTypeSdbId");
            CreateIndex("dbo.Equipments", "GlDepartmentSdbId");
            CreateIndex("dbo.Equipments", "CostCenterSdbId");
            AddForeignKey("dbo.Employees", "PrDepartmentSdbId", "dbo.PrDepartments", "ServiceDbId");
            AddForeignKey("dbo.Employees", "SupervisorSdbId", "dbo.Employees", "ServiceDbId");
            AddForeignKey("dbo.Employees", "UnionSdbId", "dbo.Unions", "ServiceDbId");
            AddForeignKey("dbo.Employees", "WageClassSdbId", "dbo.WageClasses", "ServiceDbId");
            AddForeignKey("dbo.Equipments", "CostCenterSdbId", "dbo.CostCenters", "ServiceDbId");
            AddForeignKey("dbo.Equipments", "EquipmentTypeSdbId", "dbo.EquipmentTypes", "ServiceDbId");
            AddForeignKey("dbo.Equipments", "GlDepartmentSdbId", "dbo.GlDepartments", "ServiceDbId");
            AddForeignKey("dbo.Equipments", "LocationSdbId", "dbo.Locations", "ServiceDbId");
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.Equipments", "LocationSdbId", "dbo.Locations");
            DropForeignKey("dbo.Equipments", "GlDepartmentSdbId", "dbo.GlDepartments");
            DropForeignKey("dbo.Equipments", "EquipmentTypeSdbId", "dbo.EquipmentTypes");
            DropForeignKey("dbo.Equipments", "CostCenterSdbId", "dbo.CostCenters");
            DropForeignKey("dbo.Employees", "WageClassSdbId", "dbo.WageClasses");
            DropForeignKey("dbo.Employees", "UnionSdbId", "dbo.Unions");
            DropForeignKey("dbo.Employees", "SupervisorSdbId", "dbo.Employees");
            DropForeignKey("dbo.Employees", "PrDepartmentSdbId", "dbo.PrDepartments");
            DropIndex("dbo.Equipments", new[] { "CostCenterSdbId" });
            DropIndex("dbo.Equipments", new[] { "GlDepartmentSdbId" });
            DropIndex("dbo.Equipments", new[] { "EquipmentTypeSdbId" });
            DropIndex("dbo.Equipments", new[] { "LocationSdbId" });
            DropIndex("dbo.Employees", new[] { "SupervisorSdbId" });
            DropIndex("dbo.Employees", new[] { "WageClassSdbId" });
            DropIndex("dbo.Employees", new[] { "UnionSdbId" });
            DropIndex("dbo.Employees", new[] { "PrDepartmentSdbId" });
            DropColumn("dbo.Equipments", "CostCenterSdbId");
            DropColumn("dbo.Equipments", "GlDepartmentSdbId");
            DropColumn("dbo.Equipments", "EquipmentTypeSdbId");
            DropColumn("dbo.Equipments", "LocationSdbId");
            DropColumn("dbo.Employees", "SupervisorSdbId");
            DropColumn("dbo.Employees", "WageClassSdbId");
            DropColumn("dbo.Employees", "UnionSdbId");
            DropColumn("dbo.Employees", "PrDepartmentSdbId");
            DropTable("dbo.Locations");
            DropTable("dbo.EquipmentTypes");
        }
    }
}
