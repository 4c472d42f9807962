namespace PriviNia.Partners.Selrotix.Migrations {
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class ContractChangeOrder : DbMigration, IMigrationMetadata {
        public override void Up() {
            this.CreateTable(
                "dbo.ContractChangeOrderItems",
                c => new {
                    ServiceDbId = c.Int(nullable: false, identity: true),
                    OrganizationId = c.String(maxLength: 10),
                    ContractChangeOrderItemSdbId = c.Int(nullable: false),
                    ItemName = c.String(maxLength: 10),
                    JobSdbId = c.Int(nullable: false),
                    JobName = c.String(maxLength: 10),
                    ContractName = c.String(maxLength: 10),
                    ContractChangeOrderSdbId = c.Int(nullable: false),
                    ChangeOrderName = c.String(maxLength: 16),
                    ContractItemSdbId = c.Int(nullable: false),
                    Description = c.String(maxLength: 60),
                    DateChanged = c.DateTime(nullable: false),
                    ChangeUnits = c.Decimal(nullable: false, precision: 18, scale: 2),
                    ChangeCost = c.Decimal(nullable: false, precision: 18, scale: 2),
                    OldCompletedUnits = c.Decimal(nullable: false, precision: 18, scale: 2),
                    JobPhaseName = c.String(maxLength: 20),
                    CopyAmountFlag = c.String(),
                    ContractSdbId = c.Int(nullable: false),
                    Notes = c.String(),
                    Highlight = c.Int(nullable: false),
                    Notation = c.Int(nullable: false),
                    DateMark = c.DateTime(nullable: false),
                    DateTimeCreated = c.DateTime(nullable: false),
                    InUseBy = c.Int(),
                    ModifiedBy = c.Int(),
                    Approved = c.Boolean(nullable: false),
                    ApprovedByName = c.String(),
                    SortName = c.String(),
                    DateTimeModified = c.DateTime(),
                    CreatedBy = c.Int(),
                    SoftDeleted = c.Boolean(nullable: false),
                    liquid_row_version = c.Long(),
                })
                .PrimaryKey(t => t.ServiceDbId)
                .ForeignKey("dbo.ContractChangeOrders", t => t.ContractChangeOrderSdbId, cascadeDelete: true)
                .ForeignKey("dbo.ContractItems", t => t.ContractItemSdbId)
                .ForeignKey("dbo.Jobs", t => t.JobSdbId, cascadeDelete: true)
                .ForeignKey("dbo.MasterContracts", t => t.ContractSdbId, cascadeDelete: true)
                .Index(t => new { t.OrganizationId, t.ServiceDbId }, unique: true, clustered: true, name: "AK_OrganizationId_PrimaryKey")
                .Index(t => t.JobSdbId)
                .Index(t => t.ContractChangeOrderSdbId)
                .Index(t => t.ContractSdbId)
                .Index(t => t.ContractItemSdbId);
            
            this.CreateTable(
                "dbo.ContractChangeOrders",
                c => new {
                    ServiceDbId = c.Int(nullable: false, identity: true),
                    OrganizationId = c.String(maxLength: 10),
                    ContractChangeOrderSdbId = c.Int(nullable: false),
                    ContractName = c.String(maxLength: 10),
                    JobSdbId = c.Int(nullable: false),
                    JobName = c.String(maxLength: 10),
                    ContractSdbId = c.Int(nullable: false),
                    JobDescription = c.String(maxLength: 60),
                    Description = c.String(maxLength: 30),
                    DateCreated = c.DateTime(nullable: false),
                    Sequence = c.Int(),
                    DateUpdated = c.DateTime(),
                    Reference = c.String(maxLength: 20),
                    BillGroup = c.String(),
                    ContractStatus = c.String(maxLength: 1),
                    Notes = c.String(),
                    Highlight = c.Int(nullable: false),
                    Notation = c.Int(nullable: false),
                    DateMark = c.DateTime(nullable: false),
                    DateTimeCreated = c.DateTime(nullable: false),
                    InUseBy = c.Int(),
                    ModifiedBy = c.Int(),
                    Approved = c.Boolean(nullable: false),
                    ApprovedByName = c.String(),
                    SortName = c.String(),
                    DateTimeModified = c.DateTime(),
                    CreatedBy = c.Int(),
                    SoftDeleted = c.Boolean(nullable: false),
                    liquid_row_version = c.Long(),
                })
                .PrimaryKey(t => t.ServiceDbId)
                .ForeignKey("dbo.Jobs", t => t.JobSdbId)
                .ForeignKey("dbo.MasterContracts", t => t.ContractSdbId)
                .Index(t => new { t.OrganizationId, t.ServiceDbId }, unique: true, clustered: true, name: "AK_OrganizationId_PrimaryKey")
                .Index(t => t.JobSdbId)
                .Index(t => t.ContractSdbId);
            
            this.CreateTable(
                "dbo.EstimateChanges",
                c => new {
                    ServiceDbId = c.Int(nullable: false, identity: true),
                    OrganizationId = c.String(maxLength: 10),
                    EstimateChangeSdbId = c.Int(nullable: false),
                    TransactionType = c.String(maxLength: 10),
                    JobSdbId = c.Int(nullable: false),
                    JobName = c.String(maxLength: 10),
                    Seq = c.Int(nullable: false),
                    CostTypeSdbId = c.Int(nullable: false),
                    Description = c.String(maxLength: 20),
                    ContractChangeOrderSdbId = c.Int(nullable: false),
                    ContractChangeOrderItemSdbId = c.Int(nullable: false),
                    JobPhaseSdbId = c.Int(nullable: false),
                    MthMth = c.DateTime(nullable: false),
                    UM = c.String(maxLength: 3),
                    UnitsChange = c.Decimal(nullable: false, precision: 18, scale: 2),
                    CostChange = c.Decimal(nullable: false, precision: 18, scale: 2),
                    UnitsCost = c.Decimal(nullable: false, precision: 18, scale: 2),
                    CostCost = c.Decimal(nullable: false, precision: 18, scale: 2),
                    Supporting = c.String(),
                    Highlight = c.Int(nullable: false),
                    Notation = c.Int(nullable: false),
                    DateMark = c.DateTime(nullable: false),
                    DateTimeCreated = c.DateTime(nullable: false),
                    InUseBy = c.Int(),
                    ModifiedBy = c.Int(),
                    Approved = c.Boolean(nullable: false),
                    ApprovedByName = c.String(),
                    SortName = c.String(),
                    DateTimeModified = c.DateTime(),
                    CreatedBy = c.Int(),
                    SoftDeleted = c.Boolean(nullable: false),
                    liquid_row_version = c.Long(),
                })
                .PrimaryKey(t => t.ServiceDbId)
                .ForeignKey("dbo.ContractChangeOrders", t => t.ContractChangeOrderSdbId)
                .ForeignKey("dbo.ContractChangeOrderItems", t => t.ContractChangeOrderItemSdbId, cascadeDelete: true)
                .ForeignKey("dbo.CostTypes", t => t.CostTypeSdbId, cascadeDelete: true)
                .ForeignKey("dbo.Jobs", t => t.JobSdbId)
                .ForeignKey("dbo.JobPhases", t => t.JobPhaseSdbId, cascadeDelete: true)
                .Index(t => new { t.OrganizationId, t.ServiceDbId }, unique: true, clustered: true, name: "AK_OrganizationId_PrimaryKey")
                .Index(t => t.JobSdbId)
                .Index(t => t.ContractChangeOrderSdbId)
                .Index(t => t.ContractChangeOrderItemSdbId)
                .Index(t => t.JobPhaseSdbId)
                .Index(t => t.CostTypeSdbId);
            
        }
    }
}
