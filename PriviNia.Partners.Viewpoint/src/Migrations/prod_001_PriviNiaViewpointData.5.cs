/*
 * Creates the initial ViewPointData schema of five tenant-scoped tables: transaction statuses,
 * transactions, inventory lines, subscription details and payments. Every table has an identity
 * integer key, nullable cmr and cmu timestamps, and required TenantKey and TenantId columns.
 * Transaction references TransactionStatus, and SubscriptionInfo references Transaction, through
 * composite foreign keys that include TenantKey. Each of these foreign keys has a matching index
 * and cascade delete. InventoryTransaction and PaymentTransaction carry a ViewpointTransactionId
 * column with no constraint. Down removes the constraints and indexes before the tables.
 */
namespace PriviNia.Partners.Viewpoint.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class prod_001_PriviNiaViewpointData : DbMigration
    {
        public override void Up()
        {
            // Status, StatusDescription and CompleteStatus are unbounded nullable strings.
            // SortOrder and the three boolean flags are required columns.
            CreateTable(
                "ViewPointData.TransactionStatus",
                c => new
                    {
                        ViewpointTransactionStatusId = c.Int(nullable: false, identity: true),
                        Status = c.String(),
                        StatusDescription = c.String(),
                        SortOrder = c.Int(nullable: false),
                        CompleteStatus = c.String(),
                        InternalProcess = c.Boolean(nullable: false),
                        SideEffects = c.Boolean(nullable: false),
                        Active = c.Boolean(nullable: false),
                        cmr = c.DateTime(),
                        cmu = c.DateTime(),
                        TenantKey = c.Long(nullable: false),
                        TenantId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ViewpointTransactionStatusId);
            
            // All money columns are decimal(18,2), so amounts keep two decimal places, for example
            // 19.99, up to a largest value of 9999999999999999.99. MSD and TimeCreate are required
            // datetimes with precision 0, so they hold whole seconds only. EvnTestStat may be
            // null. The string columns here are non-Unicode and have no length limit.
            CreateTable(
                "ViewPointData.InventoryTransaction",
                c => new
                    {
                        ViewpointInventoryTransactionId = c.Int(nullable: false, identity: true),
                        ViewpointTransactionId = c.Int(nullable: false),
                        EvnProductNumber = c.String(unicode: false),
                        Price = c.Decimal(nullable: false, precision: 18, scale: 2),
                        ExtPrice = c.Decimal(nullable: false, precision: 18, scale: 2),
                        ItemCount = c.Int(nullable: false),
                        AcctAmts = c.String(unicode: false),
                        EvnTestStat = c.DateTime(),
                        MSD = c.DateTime(nullable: false, precision: 0),
                        TaxPayBasis = c.Decimal(nullable: false, precision: 18, scale: 2),
                        TaxAmt = c.Decimal(nullable: false, precision: 18, scale: 2),
                        TaxDue = c.Decimal(nullable: false, precision: 18, scale: 2),
                        TimeCreate = c.DateTime(nullable: false, precision: 0),
                        cobalt_comm = c.Boolean(nullable: false),
                        Grant = c.Int(nullable: false),
                        PsoJsonResponse = c.String(unicode: false),
                        cmr = c.DateTime(),
                        cmu = c.DateTime(),
                        TenantKey = c.Long(nullable: false),
                        TenantId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ViewpointInventoryTransactionId);
            
            // CustGroup, CustomerType, PriceCode and cobalt_orderaction start out nullable and
            // become required in UpdateTransaction. ConversionRate is also decimal(18,2), so a
            // rate such as 1.2345 cannot be stored exactly beyond two places. TaxGroup is a byte,
            // which limits it to 0 through 255. The foreign key on TransStatus plus TenantKey
            // cascades deletes: removing a matching TransactionStatus row deletes its
            // transactions. Through SubscriptionInfo's own cascade, that in turn deletes those
            // transactions' subscription rows.
            CreateTable(
                "ViewPointData.Transaction",
                c => new
                    {
                        ViewpointTransactionId = c.Int(nullable: false, identity: true),
                        CheckoutCore_TransactionHeaderId = c.Int(),
                        ConversionRate = c.Decimal(nullable: false, precision: 18, scale: 2),
                        CMCo = c.Short(nullable: false),
                        CustGroup = c.Int(),
                        CustomerType = c.Int(),
                        PriceCode = c.Int(),
                        CustomerPO = c.String(),
                        BillAdd1 = c.String(),
                        BillAdd2 = c.String(),
                        BillCity = c.String(),
                        BillCountry = c.String(),
                        BillState = c.String(),
                        BillZip = c.String(),
                        ShipIns = c.String(),
                        ShipAdd1 = c.String(),
                        ShipAdd2 = c.String(),
                        ShipCity = c.String(),
                        ShipCountry = c.String(),
                        ShipState = c.String(),
                        ShipZip = c.String(),
                        TaxCode = c.String(),
                        UniqueAttchID = c.Guid(),
                        VATUsage = c.Decimal(nullable: false, precision: 18, scale: 2),
                        TransStatus = c.String(),
                        TransType = c.String(),
                        TaxGroup = c.Byte(nullable: false),
                        TaxAmt = c.Decimal(nullable: false, precision: 18, scale: 2),
                        TotalCost = c.Decimal(nullable: false, precision: 18, scale: 2),
                        SaleDate = c.DateTime(nullable: false, precision: 0),
                        cobalt_comm = c.Boolean(nullable: false),
                        authnet_profileid = c.Long(nullable: false),
                        HoldCode = c.Int(nullable: false),
                        ReasonCode = c.Int(nullable: false),
                        cobalt_orderaction = c.Int(),
                        cmr = c.DateTime(),
                        cmu = c.DateTime(),
                        TenantKey = c.Long(nullable: false),
                        TenantId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ViewpointTransactionId)
                .ForeignKey("ViewPointData.TransactionStatus", t => new { t.TransStatus, t.TenantKey }, cascadeDelete: true)
                .Index(t => new { t.TransStatus, t.TenantKey });
            
            // Each subscription row points at one Transaction through ViewpointTransactionId plus
            // TenantKey, and an index covers that pair. Deleting the transaction deletes its
            // subscription rows. YPS_IssueGrantCount starts as a nullable short, and
            // UpdateTransaction widens it to int. SubscriptionPromoCode is char(10), so shorter
            // codes are stored space-padded. PayTerms is also fixed-length.
            CreateTable(
                "ViewPointData.SubscriptionInfo",
                c => new
                    {
                        ViewpointSubscriptionInfoId = c.Int(nullable: false, identity: true),
                        ViewpointTransactionId = c.Int(nullable: false),
                        ARCo = c.Short(nullable: false),
                        PayTerms = c.String(unicode: false, fixedLength: true),
                        LineSeq = c.Int(nullable: false),
                        PriceOverride = c.Decimal(precision: 18, scale: 2),
                        SubscriptionOnly = c.Boolean(nullable: false),
                        SubscriptionPromoCode = c.String(maxLength: 10, unicode: false, fixedLength: true),
                        YPS_StartDate = c.DateTime(nullable: false, precision: 0),
                        YPS_EndDate = c.DateTime(nullable: false, precision: 0),
                        YPS_IssueCount = c.Short(nullable: false),
                        YPS_WaitIssueCount = c.Short(nullable: false),
                        YPS_IssueGrantCount = c.Short(),
                        Balance = c.Decimal(precision: 18, scale: 2),
                        cmr = c.DateTime(),
                        cmu = c.DateTime(),
                        TenantKey = c.Long(nullable: false),
                        TenantId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ViewpointSubscriptionInfoId)
                .ForeignKey("ViewPointData.Transaction", t => new { t.ViewpointTransactionId, t.TenantKey }, cascadeDelete: true)
                .Index(t => new { t.ViewpointTransactionId, t.TenantKey });
            
            // This migration gives PaymentTransaction a required ViewpointTransactionId but no
            // foreign key or index on it. ApplyMth and PayDate are whole-second datetimes.
            // Retainage is the only nullable amount. Reference columns such as ARTrans and CMRef
            // are fixed-length non-Unicode strings.
            CreateTable(
                "ViewPointData.PaymentTransaction",
                c => new
                    {
                        ViewPointPaymentTransactionId = c.Int(nullable: false, identity: true),
                        ViewpointTransactionId = c.Int(nullable: false),
                        ApplyMth = c.DateTime(nullable: false, precision: 0),
                        ApplyTrans = c.Int(nullable: false),
                        BatchId = c.Int(nullable: false),
                        PayDate = c.DateTime(nullable: false, precision: 0),
                        ARTrans = c.String(unicode: false, fixedLength: true),
                        PayMethod = c.String(unicode: false, fixedLength: true),
                        CMAcct = c.String(unicode: false, fixedLength: true),
                        CMCo = c.Short(nullable: false),
                        CMTrans = c.String(unicode: false, fixedLength: true),
                        CMDeposit = c.String(unicode: false, fixedLength: true),
                        CMRef = c.String(unicode: false, fixedLength: true),
                        cmr = c.DateTime(),
                        cmu = c.DateTime(),
                        Retainage = c.Decimal(precision: 18, scale: 2),
                        TenantKey = c.Long(nullable: false),
                        TenantId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ViewPointPaymentTransactionId);
            
        }
        
        /// <summary>
        /// Reverses Up in dependency order. Both foreign keys are dropped first, so no table is
        /// still referenced when it is removed. The indexes that backed them go next, then the five
        /// tables, with SubscriptionInfo and Transaction dropped before TransactionStatus. All data
        /// in these tables is lost.
        /// </summary>
        public override void Down()
        {
            DropForeignKey("ViewPointData.SubscriptionInfo", new[] { "ViewpointTransactionId", "TenantKey" }, "ViewPointData.Transaction");
            DropForeignKey("ViewPointData.Transaction", new[] { "TransStatus", "TenantKey" }, "ViewPointData.TransactionStatus");
            // The indexes are identified by table and column list, matching the composite column
            // sets passed to Index in Up.
            DropIndex("ViewPointData.SubscriptionInfo", new[] { "ViewpointTransactionId", "TenantKey" });
            DropIndex("ViewPointData.Transaction", new[] { "TransStatus", "TenantKey" });
            DropTable("ViewPointData.PaymentTransaction");
            DropTable("ViewPointData.SubscriptionInfo");
            DropTable("ViewPointData.Transaction");
            DropTable("ViewPointData.InventoryTransaction");
            DropTable("ViewPointData.TransactionStatus");
        }
    }
}
