using System;
using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Linq;

namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    public sealed partial class Commitments : DbMigration, IMigrationMetadata
    {
        /// <summary>
        /// The status lookup tables are created and filled first. The Status columns of purchase
        /// orders and subcontracts must hold one of their Id values. A non-nullable SdbId column
        /// with a foreign key makes the referenced row mandatory, so that row has to exist before a
        /// row pointing at it is inserted.
        /// </summary>
        public override void Up()
        {
            // Name is required and capped at 255 characters. Id comes from the identity column and
            // is not supplied by the inserts below.
            CreateTable(
                "dbo.Enum_SubcontractStatus",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Name = c.String(nullable: false, maxLength: 255),
                    })
                .PrimaryKey(t => t.Id);
            // These inserts give no column list, which works only while Name is the sole
            // non-identity column. Adding a column to this table breaks them. On the new table the
            // identity starts at 1, so Bid gets Id 1 and Closed gets Id 6 in insert order.
            // Reordering these lines changes what each stored Status number means.
            Sql("INSERT INTO dbo.Enum_SubcontractStatus select 'Bid'");
            Sql("INSERT INTO dbo.Enum_SubcontractStatus select 'Refused'");
            Sql("INSERT INTO dbo.Enum_SubcontractStatus select 'Contract'");
            Sql("INSERT INTO dbo.Enum_SubcontractStatus select 'Current'");
            Sql("INSERT INTO dbo.Enum_SubcontractStatus select 'Conmplete'");
            Sql("INSERT INTO dbo.Enum_SubcontractStatus select 'Closed'");

            // This table has the same shape as the subcontract statuses, and its inserts also omit
            // the column list.
            CreateTable(
                "dbo.Enum_PurchaseOrderStatus",
                c => new
                {
                    Id = c.Int(nullable: false, identity: true),
                    Name = c.String(nullable: false, maxLength: 255),
                })
                .PrimaryKey(t => t.Id);
            // Open becomes Id 1 and Master Id 6, and PurchaseOrders.Status refers to these
            // numbers.
            Sql("INSERT INTO dbo.Enum_PurchaseOrderStatus select 'Open'");
            Sql("INSERT INTO dbo.Enum_PurchaseOrderStatus select 'Review'");
            Sql("INSERT INTO dbo.Enum_PurchaseOrderStatus select 'Dispute'");
            Sql("INSERT INTO dbo.Enum_PurchaseOrderStatus select 'Closed'");
            Sql("INSERT INTO dbo.Enum_PurchaseOrderStatus select 'Void'");
            Sql("INSERT INTO dbo.Enum_PurchaseOrderStatus select 'Master'");

            // Money columns are decimal(18,2): two decimal places and at most 16 digits before the
            // point, so 1234.567 cannot be kept exactly. UnitCost is a nullable float, so a value
            // like 0.1 is approximate, unlike the decimal totals. QuantityOrdered through
            // QuantityOpen are whole numbers, while Quantity keeps two decimals, so a count of 2.5
            // fits only in Quantity. ReceiptDeadline and DueDate are plain datetime and cannot
            // hold DateTime.MinValue; the datetime2 CreatedAt and UpdatedAt can. Cost code,
            // location and purchase order links are required, while the cost type and ledger links
            // may be null. InventoryItemSdbId and TaxDistrictSdbId carry no constraint.
            CreateTable(
                "dbo.PurchaseOrderLineItems",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        SdbId = c.Int(nullable: false),
                        LineNumber = c.Int(nullable: false),
                        UnitCost = c.Double(),
                        AccountType = c.String(),
                        CostCode = c.String(),
                        CostType = c.String(),
                        Description = c.String(nullable: false),
                        ExtendedCost = c.Decimal(nullable: false, precision: 18, scale: 2),
                        OriginalOrderedCost = c.Decimal(nullable: false, precision: 18, scale: 2),
                        ReceivedCost = c.Decimal(nullable: false, precision: 18, scale: 2),
                        OpenCost = c.Decimal(nullable: false, precision: 18, scale: 2),
                        ClosedCost = c.Decimal(nullable: false, precision: 18, scale: 2),
                        CancelledCost = c.Decimal(nullable: false, precision: 18, scale: 2),
                        LedgerAccountSdbId = c.String(),
                        CostCodeSdbId = c.Int(nullable: false),
                        CostTypeSdbId = c.Int(),
                        LedgerSubaccountSdbId = c.String(),
                        InventoryItemSdbId = c.Int(nullable: false),
                        InventoryLocationSdbId = c.Int(nullable: false),
                        PurchaseOrderSdbId = c.Int(nullable: false),
                        Quantity = c.Decimal(nullable: false, precision: 18, scale: 2),
                        QuantityOrdered = c.Int(nullable: false),
                        QuantityReceived = c.Int(nullable: false),
                        QuantityBackordered = c.Int(nullable: false),
                        QuantityCancelled = c.Int(nullable: false),
                        QuantityOpen = c.Int(nullable: false),
                        ItemNumber = c.String(maxLength: 128),
                        TaxDistType = c.String(),
                        Reference = c.String(),
                        Weight = c.Decimal(nullable: false, precision: 18, scale: 2),
                        TaxClassList = c.Int(nullable: false),
                        TaxCode1 = c.Int(nullable: false),
                        TaxCode2 = c.Int(nullable: false),
                        TaxCode3 = c.Int(nullable: false),
                        TaxCode4 = c.Int(nullable: false),
                        BreakPoint = c.Int(nullable: false),
                        UnitOfMeasure = c.String(),
                        ReceiptCode = c.Int(nullable: false),
                        ReceiptDeadline = c.DateTime(nullable: false),
                        DueDate = c.DateTime(nullable: false),
                        DateStamp = c.Int(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        TaxDistrictSdbId = c.String(maxLength: 128),
                        CreatedAt = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        UpdatedAt = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                    })
                .PrimaryKey(t => t.ServiceDbId)
                .ForeignKey("dbo.CostCodes", t => t.CostCodeSdbId)
                .ForeignKey("dbo.CostTypes", t => t.CostTypeSdbId)
                .ForeignKey("dbo.LedgerAccounts", t => t.LedgerAccountSdbId)
                .ForeignKey("dbo.LedgerSubaccounts", t => t.LedgerSubaccountSdbId)
                .ForeignKey("dbo.Locations", t => t.InventoryLocationSdbId)
                .ForeignKey("dbo.PurchaseOrders", t => t.PurchaseOrderSdbId)
                .Index(t => t.CostCodeSdbId)
                .Index(t => t.CostTypeSdbId)
                .Index(t => t.LedgerAccountSdbId)
                .Index(t => t.LedgerSubaccountSdbId)
                .Index(t => t.InventoryLocationSdbId)
                .Index(t => t.PurchaseOrderSdbId);

            // A location may exist without an employee. When EmployeeSdbId is set it must match an
            // existing employee key. Name is required.
            CreateTable(
                "dbo.Locations",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        SdbId = c.Int(nullable: false),
                        Name = c.String(nullable: false),
                        City = c.String(),
                        State = c.String(),
                        EmployeeSdbId = c.String(),
                        IsActive = c.Boolean(nullable: false),
                        CreatedAt = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        UpdatedAt = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        RowPointer = c.String(maxLength: 128),
                    })
                .PrimaryKey(t => t.ServiceDbId)
                .ForeignKey("dbo.Employees", t => t.EmployeeSdbId)
                .Index(t => t.EmployeeSdbId);

            // Deleting a vendor removes its purchase orders, but the delete fails if any of them
            // still has line items, because the line-item key does not cascade. Job, job phase,
            // equipment and tax district links are required. Status must be one of the six Ids
            // seeded above. Of the date columns, only DateOrdered, CreatedAt and UpdatedAt are
            // required.
            CreateTable(
                "dbo.PurchaseOrders",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        SdbId = c.Int(nullable: false),
                        Number = c.String(nullable: false),
                        Description = c.String(),
                        DateOrdered = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        IsCostReport = c.Boolean(nullable: false),
                        Taxes1 = c.Short(nullable: false),
                        OriginalSubtotal = c.Decimal(nullable: false, precision: 18, scale: 2),
                        OriginalTaxes = c.Decimal(nullable: false, precision: 18, scale: 2),
                        OriginalTotal = c.Decimal(nullable: false, precision: 18, scale: 2),
                        DateRequired = c.DateTime(precision: 7, storeType: "datetime2"),
                        PromisedDeliveryDate = c.DateTime(precision: 7, storeType: "datetime2"),
                        ActualDeliveryDate = c.DateTime(precision: 7, storeType: "datetime2"),
                        ClosedDate = c.DateTime(precision: 7, storeType: "datetime2"),
                        InvoicedDate = c.DateTime(precision: 7, storeType: "datetime2"),
                        VoidDate = c.DateTime(precision: 7, storeType: "datetime2"),
                        Taxes = c.Short(nullable: false),
                        Subtotal = c.Decimal(nullable: false, precision: 18, scale: 2),
                        TaxTotal = c.Decimal(nullable: false, precision: 18, scale: 2),
                        Total = c.Decimal(nullable: false, precision: 18, scale: 2),
                        JobSdbId = c.Int(nullable: false),
                        JobPhaseSdbId = c.Int(nullable: false),
                        EquipmentSdbId = c.Int(nullable: false),
                        TaxDistrictSdbId = c.Int(nullable: false),
                        VendorSdbId = c.String(maxLength: 128),
                        RetentionPercent = c.Decimal(nullable: false, precision: 18, scale: 2),
                        RetentionReceivable = c.Boolean(nullable: false),
                        ReceiptDeadline = c.DateTime(precision: 7, storeType: "datetime2"),
                        DivisionNumber = c.Short(nullable: false),
                        DivisionSdbId = c.String(),
                        VendorContact = c.String(),
                        QuantityOrdered = c.Decimal(nullable: false, precision: 18, scale: 2),
                        QuantityReceived = c.Decimal(nullable: false, precision: 18, scale: 2),
                        QuantityBackordered = c.Decimal(nullable: false, precision: 18, scale: 2),
                        QuantityCancelled = c.Decimal(nullable: false, precision: 18, scale: 2),
                        QuantityInvoiced = c.Decimal(nullable: false, precision: 18, scale: 2),
                        ShipVia = c.String(),
                        VendorSalesPerson = c.String(),
                        Status = c.Int(nullable: false),
                        ReceivingComments = c.String(maxLength: 128),
                        ExcludeInterim = c.Boolean(nullable: false),
                        CreatedAt = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        UpdatedAt = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                    })
                .PrimaryKey(t => t.ServiceDbId)
                .ForeignKey("dbo.Enum_PurchaseOrderStatus", t => t.Status)
                .ForeignKey("dbo.Equipments", t => t.EquipmentSdbId)
                .ForeignKey("dbo.Jobs", t => t.JobSdbId)
                .ForeignKey("dbo.JobPhases", t => t.JobPhaseSdbId)
                .ForeignKey("dbo.TaxDistricts", t => t.TaxDistrictSdbId)
                .ForeignKey("dbo.Vendors", t => t.VendorSdbId, cascadeDelete: true)
                .Index(t => t.VendorSdbId)
                .Index(t => t.JobSdbId)
                .Index(t => t.JobPhaseSdbId)
                .Index(t => t.EquipmentSdbId)
                .Index(t => t.TaxDistrictSdbId);

            // Unlike purchase order lines, the cost type link is required here and every date
            // column needs a value. A subcontract cannot be removed while its lines remain, since
            // this key does not cascade.
            CreateTable(
                "dbo.SubcontractLineItems",
                c => new
                {
                    ServiceDbId = c.Int(nullable: false, identity: true),
                    SdbId = c.Int(nullable: false),
                    LineNumber = c.Int(nullable: false),
                    UnitCost = c.Decimal(nullable: false, precision: 18, scale: 2),
                    ChangeCost = c.Decimal(nullable: false, precision: 18, scale: 2),
                    TotalCost = c.Decimal(nullable: false, precision: 18, scale: 2),
                    CostCodeSdbId = c.Int(nullable: false),
                    CostTypeSdbId = c.Int(nullable: false),
                    SubcontractSdbId = c.Int(nullable: false),
                    AccountType = c.String(),
                    CostCode = c.String(),
                    CostType = c.String(),
                    Description = c.String(),
                    DateAwarded = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                    CompletionDate = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                    ClosedDate = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                    DateBilledThrough = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                    PercentCompleted = c.Decimal(nullable: false, precision: 18, scale: 2),
                    DateStamp = c.Int(nullable: false),
                    Deleted = c.Boolean(nullable: false),
                    ContractQuantity = c.Decimal(nullable: false, precision: 18, scale: 2),
                    ChangeQuantity = c.Decimal(nullable: false, precision: 18, scale: 2),
                    CompletedQuantity = c.Decimal(nullable: false, precision: 18, scale: 2),
                    BilledQuantity = c.Decimal(nullable: false, precision: 18, scale: 2),
                    BalanceToFinish = c.Decimal(nullable: false, precision: 18, scale: 2),
                    InvoiceNumber = c.String(maxLength: 128),
                    LastInvoiceDate = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                    FirstInvoiceDate = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                    LastUpdated = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                    Mark = c.Boolean(nullable: false),
                    Unit = c.String(maxLength: 128),
                    CreatedAt = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                    UpdatedAt = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                })
                .PrimaryKey(t => t.ServiceDbId)
                .ForeignKey("dbo.CostCodes", t => t.CostCodeSdbId)
                .ForeignKey("dbo.CostTypes", t => t.CostTypeSdbId)
                .ForeignKey("dbo.Subcontracts", t => t.SubcontractSdbId)
                .Index(t => t.CostCodeSdbId)
                .Index(t => t.CostTypeSdbId)
                .Index(t => t.SubcontractSdbId);

            // Deleting a job, job phase or vendor cascades to its subcontracts. As with purchase
            // orders, that cascade stops with an error once a subcontract has line items. The
            // division link is optional and the tax district is required. Status must be one of
            // the Ids seeded in Enum_SubcontractStatus. TaxDistrictNumber and DivisionNumber are
            // plain numbers kept beside the linked keys, with no constraint between them.
            CreateTable(
                "dbo.Subcontracts",
                c => new
                    {
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        SdbId = c.Int(nullable: false),
                        Number = c.String(),
                        Description = c.String(),
                        Admin = c.String(),
                        InsuranceType1 = c.String(),
                        InsuranceType2 = c.String(),
                        Taxes1 = c.Short(nullable: false),
                        OriginalSubtotal = c.Decimal(nullable: false, precision: 18, scale: 2),
                        OriginalTaxes = c.Decimal(nullable: false, precision: 18, scale: 2),
                        OriginalTotal = c.Decimal(nullable: false, precision: 18, scale: 2),
                        Taxes = c.Short(nullable: false),
                        Subtotal = c.Decimal(nullable: false, precision: 18, scale: 2),
                        TaxTotal = c.Decimal(nullable: false, precision: 18, scale: 2),
                        Total = c.Decimal(nullable: false, precision: 18, scale: 2),
                        RetentionPercent = c.Decimal(nullable: false, precision: 18, scale: 2),
                        MaximumRetention = c.Decimal(nullable: false, precision: 18, scale: 2),
                        DateAwarded = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        ExecutionDate = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        DueDate = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        CompletionDate = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        ClosedDate = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        UnitBase = c.Int(nullable: false),
                        BondType = c.Short(nullable: false),
                        VendorSalesperson = c.String(),
                        VendorContact = c.String(),
                        BondAgent = c.String(),
                        CertificateNumber = c.String(),
                        QuantityOrdered = c.Decimal(nullable: false, precision: 18, scale: 2),
                        RevisedQuantity = c.Decimal(nullable: false, precision: 18, scale: 2),
                        QuantityCompleted = c.Decimal(nullable: false, precision: 18, scale: 2),
                        QuantityBilled = c.Decimal(nullable: false, precision: 18, scale: 2),
                        LineCount = c.Int(nullable: false),
                        StoredState = c.Boolean(nullable: false),
                        ExceededBilling = c.Boolean(nullable: false),
                        InactiveChangeOrders = c.Boolean(nullable: false),
                        UnitType = c.Short(nullable: false),
                        Unit = c.Short(nullable: false),
                        MaterialOnHand = c.Short(nullable: false),
                        V2Qty = c.Decimal(nullable: false, precision: 18, scale: 2),
                        V2Pct = c.Decimal(nullable: false, precision: 18, scale: 2),
                        K42_Levelized_Amt = c.Decimal(nullable: false, precision: 18, scale: 2),
                        K42_Levelized_M4_Amt = c.Decimal(nullable: false, precision: 18, scale: 2),
                        K42_Levelized_Retg_Held_Pct = c.Decimal(nullable: false, precision: 18, scale: 2),
                        K42_Levelized_Retg_Pct = c.Decimal(nullable: false, precision: 18, scale: 2),
                        RetainageCodeDetail = c.String(maxLength: 128),
                        ExcludeInterim = c.Boolean(nullable: false),
                        AgencyId = c.String(),
                        ReviseDate = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        Status = c.Int(nullable: false),
                        Deleted = c.Boolean(nullable: false),
                        DivisionNumber = c.Short(nullable: false),
                        DivisionSdbId = c.String(),
                        ChangeCount = c.Int(nullable: false),
                        TaxDistrictNumber = c.Int(nullable: false),
                        TaxDistrictSdbId = c.Int(nullable: false),
                        JobSdbId = c.Int(nullable: false),
                        JobPhaseSdbId = c.Int(nullable: false),
                        VendorSdbId = c.String(maxLength: 128),
                        CreatedAt = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                        UpdatedAt = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                    })
                .PrimaryKey(t => t.ServiceDbId)
                .ForeignKey("dbo.Enum_SubcontractStatus", t => t.Status)
                .ForeignKey("dbo.Divisions", t => t.DivisionSdbId)
                .ForeignKey("dbo.Jobs", t => t.JobSdbId, cascadeDelete: true)
                .ForeignKey("dbo.JobPhases", t => t.JobPhaseSdbId, cascadeDelete: true)
                .ForeignKey("dbo.TaxDistricts", t => t.TaxDistrictSdbId)
                .ForeignKey("dbo.Vendors", t => t.VendorSdbId, cascadeDelete: true)
                .Index(t => t.DivisionSdbId)
                .Index(t => t.VendorSdbId)
                .Index(t => t.JobSdbId)
                .Index(t => t.JobPhaseSdbId)
                .Index(t => t.TaxDistrictSdbId);

        }
    }
}
