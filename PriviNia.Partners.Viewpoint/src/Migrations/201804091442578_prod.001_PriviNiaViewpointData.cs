namespace PriviNia.Partners.Viewpoint.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.1-30610")]
    public sealed partial class prod_001_PriviNiaViewpointData : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            CreateTable(
                "viewpoint.igxArTran",
                c => new
                    {
                        ArCo = c.Int(nullable: false),
                        Mth = c.Int(nullable: false),
                        ArTrans = c.Int(nullable: false),
                        Source = c.String(maxLength: 10, unicode: false),
                        TransType = c.String(nullable: false, maxLength: 1, fixedLength: true, unicode: false),
                        ARTransType = c.String(maxLength: 1, fixedLength: true, unicode: false),
                        Invoice = c.String(maxLength: 10, unicode: false),
                        PaymentReference = c.String(maxLength: 30, unicode: false),
                        TransAmount = c.Int(nullable: false),
                        TaxAmtHeader = c.Int(nullable: false),
                        TaxAmount = c.Int(nullable: false),
                        GrossAmt = c.Int(nullable: false),
                        DiscAmt = c.Int(nullable: false),
                        MiscAmt = c.Int(nullable: false),
                        WriteOffAmt = c.Int(nullable: false),
                        SeparatePayInvYN = c.String(maxLength: 1, fixedLength: true, unicode: false),
                        PrepaidYN = c.String(maxLength: 1, fixedLength: true, unicode: false),
                        PrepaidDate = c.DateTime(precision: 0),
                        PrepaidChk = c.String(maxLength: 15, unicode: false),
                        PrOrMats = c.String(maxLength: 1, fixedLength: true, unicode: false),
                        Description = c.String(maxLength: 60, unicode: false),
                        DocType = c.String(maxLength: 6, unicode: false),
                        UpdatePOYN = c.String(nullable: false, maxLength: 1, fixedLength: true, unicode: false, defaultValueSql: "('N')"),
                        POTrans = c.Long(),
                        POMth = c.DateTime(precision: 0),
                        OldTaxRate = c.Decimal(precision: 18, scale: 2),
                        OldRetgRate = c.Decimal(precision: 18, scale: 2),
                        CurrencyCode = c.String(nullable: false, maxLength: 3, fixedLength: true, unicode: false, defaultValueSql: "('USD')"),
                        OrderDate = c.DateTime(precision: 0),
                        OrderID = c.String(maxLength: 15, unicode: false),
                        OtherInfo = c.String(maxLength: 128, unicode: false),
                        CreditCardTransType = c.String(maxLength: 4, fixedLength: true, unicode: false),
                        VoidYN = c.String(maxLength: 1, fixedLength: true, unicode: false),
                        MetchRetgVarianceOverride = c.Int(),
                        TaxGroup = c.String(maxLength: 9, unicode: false),
                        VATTaxAmtHeader = c.Int(),
                        VATDiff = c.Int(nullable: false),
                        PriceAdjResub = c.Int(),
                        AppliedYN = c.String(maxLength: 1, fixedLength: true, unicode: false),
                        UniqAttch = c.Int(),
                        keyid = c.Long(nullable: false, identity: true),
                        udTestField = c.String(maxLength: 10, unicode: false),
                        UploadVAL = c.String(maxLength: 1, fixedLength: true, unicode: false, defaultValueSql: "('N')"),
                        Notes = c.String(storeType: "text"),
                        CreatedOn = c.DateTime(nullable: false, precision: 0),
                        CreatedBy = c.String(nullable: false, maxLength: 128, unicode: false),
                        UpdatedOn = c.DateTime(nullable: false, precision: 0),
                        UpdatedBy = c.String(nullable: false, maxLength: 128, unicode: false),
                        DBTimestamp = c.Binary(nullable: false, storeType: CommonDB.TimestampColumnType),
                    })
                .PrimaryKey(t => t.keyid)
                .Index(t => t.DBTimestamp, unique: true, name: "idx_ArTran_Timestamp");
            
            CreateTable(
                "viewpoint.igxPOCO",
                c => new
                    {
                        POCo = c.Int(nullable: false),
                        PO = c.String(nullable: false, maxLength: 30, fixedLength: true, unicode: false),
                        Description = c.String(maxLength: 60, unicode: false),
                        Buyer = c.Int(),
                        Vendor = c.Int(nullable: false),
                        VendorGroup = c.String(nullable: false, maxLength: 2, fixedLength: true, unicode: false),
                        OrderDate = c.DateTime(nullable: false, precision: 0),
                        ExpDate = c.DateTime(precision: 0),
                        Status = c.Int(nullable: false),
                        StatusNotes = c.String(storeType: "text"),
                        InHouseYN = c.String(maxLength: 1, fixedLength: true, unicode: false),
                        APRef = c.String(maxLength: 15, unicode: false),
                        Address = c.String(maxLength: 60, unicode: false),
                        Address2 = c.String(maxLength: 60, unicode: false),
                        City = c.String(maxLength: 30, unicode: false),
                        State = c.String(maxLength: 4, fixedLength: true, unicode: false),
                        Zip = c.String(maxLength: 12, fixedLength: true, unicode: false),
                        Country = c.String(maxLength: 2, fixedLength: true, unicode: false),
                        ShipIns = c.String(maxLength: 60, unicode: false),
                        Notes = c.String(storeType: "text"),
                        Internal = c.Int(nullable: false),
                        AddonPct = c.Decimal(precision: 18, scale: 2),
                        BOLExpYN = c.String(maxLength: 1, fixedLength: true, unicode: false),
                        TaxGroup = c.String(maxLength: 9, unicode: false),
                        TaxCode = c.String(maxLength: 9, unicode: false),
                        TaxType = c.Int(nullable: false),
                        DiscountOffYN = c.String(maxLength: 1, fixedLength: true, unicode: false),
                        PurgeYN = c.String(maxLength: 1, fixedLength: true, unicode: false),
                        DocLevelOverrideYN = c.String(maxLength: 1, fixedLength: true, unicode: false),
                        APCo = c.Int(),
                        PayTerms = c.String(maxLength: 10, unicode: false),
                        PayTypeYN = c.String(maxLength: 1, fixedLength: true, unicode: false),
                        PayType = c.Int(),
                        CMCo = c.Int(),
                        CMAcct = c.Int(),
                        TaxCredMethod = c.Int(nullable: false),
                        TaxCredPct = c.Decimal(precision: 18, scale: 2),
                        TaxCredLimit = c.Decimal(precision: 18, scale: 2),
                        MinOrder = c.Decimal(precision: 18, scale: 2),
                        RequisitionDate = c.DateTime(precision: 0),
                        OrderedBy = c.String(maxLength: 30, unicode: false),
                        ShipLoc = c.String(maxLength: 10, fixedLength: true, unicode: false),
                        UniqAttchID = c.Guid(),
                        ICCo = c.Int(),
                        MSCo = c.Int(),
                        EMCo = c.Int(),
                        POCompany = c.Int(),
                        Job = c.String(maxLength: 10, fixedLength: true, unicode: false),
                        PhaseGroup = c.String(maxLength: 1, fixedLength: true, unicode: false),
                        INCo = c.Int(),
                        JCCo = c.Int(),
                        PayAddressSeq = c.Int(),
                        HoldCode = c.Int(),
                        PaySeq = c.Int(),
                        PrefTransMeth = c.String(maxLength: 1, fixedLength: true, unicode: false),
                        PaymentAddressSeq = c.Int(),
                        Remit2Seq = c.Int(),
                        CloseDate = c.DateTime(precision: 0),
                        ClosedPendingUpdateYN = c.String(maxLength: 1, fixedLength: true, unicode: false),
                        keyid = c.Long(nullable: false, identity: true),
                        UniqueAttchID = c.Guid(),
                        CreatedOn = c.DateTime(nullable: false, precision: 0),
                        CreatedBy = c.String(nullable: false, maxLength: 128, unicode: false),
                        UpdatedOn = c.DateTime(precision: 0),
                        UpdatedBy = c.String(maxLength: 128, unicode: false),
                        DBTimestamp = c.Binary(nullable: false, storeType: CommonDB.TimestampColumnType),
                    })
                .PrimaryKey(t => t.keyid)
                .Index(t => t.DBTimestamp, unique: true, name: "idx_POCO_Timestamp");
            
            CreateTable(
                "viewpoint.igxPOIT",
                c => new
                    {
                        POCo = c.Int(nullable: false),
                        PO = c.String(nullable: false, maxLength: 30, fixedLength: true, unicode: false),
                        POItem = c.Int(nullable: false),
                        POItemLine = c.Int(nullable: false),
                        ReqDate = c.DateTime(precision: 0),
                        ItemType = c.Int(nullable: false),
                        INCo = c.Int(),
                        Loc = c.String(maxLength: 10, fixedLength: true, unicode: false),
                        MatlGroup = c.String(maxLength: 3, fixedLength: true, unicode: false),
                        Material = c.String(maxLength: 20, fixedLength: true, unicode: false),
                        Vendor = c.Int(),
                        VendorMatId = c.String(maxLength: 30, unicode: false),
                        MatlUM = c.String(maxLength: 3, fixedLength: true, unicode: false),
                        Units = c.Decimal(precision: 18, scale: 2),
                        UM = c.String(maxLength: 3, fixedLength: true, unicode: false),
                        UnitCost = c.Decimal(precision: 18, scale: 2),
                        ECM = c.String(maxLength: 1, fixedLength: true, unicode: false),
                        CurUnitCost = c.Decimal(precision: 18, scale: 2),
                        CurECM = c.String(maxLength: 1, fixedLength: true, unicode: false),
                        TaxGroup = c.String(maxLength: 9, unicode: false),
                        TaxCode = c.String(maxLength: 9, unicode: false),
                        TaxType = c.Int(),
                        TaxBasis = c.Decimal(precision: 18, scale: 2),
                        TaxBasisECM = c.String(maxLength: 1, fixedLength: true, unicode: false),
                        CurTaxBasis = c.Decimal(precision: 18, scale: 2),
                        CurTaxBasisECM = c.String(maxLength: 1, fixedLength: true, unicode: false),
                        TaxRate = c.Decimal(precision: 18, scale: 2),
                        OldTaxRate = c.Decimal(precision: 18, scale: 2),
                        DiscCode = c.String(maxLength: 10, unicode: false),
                        DiscBasis = c.Decimal(precision: 18, scale: 2),
                        DiscRate = c.Decimal(precision: 18, scale: 2),
                        Description = c.String(maxLength: 60, unicode: false),
                        StoreVendor = c.Int(),
                        StoreVendorMatID = c.String(maxLength: 30, unicode: false),
                        StoreMatlGroup = c.String(maxLength: 3, fixedLength: true, unicode: false),
                        StoreMaterial = c.String(maxLength: 20, fixedLength: true, unicode: false),
                        StoreUnits = c.Decimal(precision: 18, scale: 2),
                        StoreUM = c.String(maxLength: 3, fixedLength: true, unicode: false),
                        StoreUnitCost = c.Decimal(precision: 18, scale: 2),
                        StoreECM = c.String(maxLength: 1, fixedLength: true, unicode: false),
                        StoreCurUnitCost = c.Decimal(precision: 18, scale: 2),
                        StoreCurECM = c.String(maxLength: 1, fixedLength: true, unicode: false),
                        ExpDate = c.DateTime(precision: 0),
                        CurTax = c.Decimal(precision: 18, scale: 2),
                        CurRetgRate = c.Decimal(precision: 18, scale: 2),
                        OldRetgRate = c.Decimal(precision: 18, scale: 2),
                        BOUnits = c.Decimal(precision: 18, scale: 2),
                        BatchUnitCost = c.Decimal(precision: 18, scale: 2),
                        BatchECM = c.String(maxLength: 1, fixedLength: true, unicode: false),
                        BatchCurUnitCost = c.Decimal(precision: 18, scale: 2),
                        BatchCurECM = c.String(maxLength: 1, fixedLength: true, unicode: false),
                        Notes = c.String(storeType: "text"),
                        RecvYN = c.String(maxLength: 1, fixedLength: true, unicode: false),
                        VendorPrice = c.Decimal(precision: 18, scale: 2),
                        VendorECM = c.String(maxLength: 1, fixedLength: true, unicode: false),
                        TaxAmt = c.Decimal(precision: 18, scale: 2),
                        MaterialOption = c.String(maxLength: 1, fixedLength: true, unicode: false),
                        PostToCo = c.Int(),
                        PostToLoc = c.String(maxLength: 10, fixedLength: true, unicode: false),
                        Job = c.String(maxLength: 10, fixedLength: true, unicode: false),
                        PostToPhase = c.String(maxLength: 20, fixedLength: true, unicode: false),
                        ICCo = c.Int(),
                        PostToJCCType = c.String(maxLength: 10, unicode: false),
                        SMCo = c.Int(),
                        WorkOrder = c.Int(),
                        Scope = c.Int(),
                        JCCo = c.Int(),
                        IntMthod = c.Int(),
                        QtalID = c.Guid(),
                        QuoteAddon = c.Decimal(precision: 18, scale: 2),
                        QuoteLockYN = c.String(maxLength: 1, fixedLength: true, unicode: false),
                        WCRetgPct = c.Decimal(precision: 18, scale: 2),
                        SCRetgPct = c.Decimal(precision: 18, scale: 2),
                        SL = c.String(maxLength: 30, fixedLength: true, unicode: false),
                        SLItem = c.Int(),
                        SLAddonPct = c.Decimal(precision: 18, scale: 2),
                        EMCo = c.Int(),
                        Equipment = c.String(maxLength: 10, fixedLength: true, unicode: false),
                        CostCode = c.String(maxLength: 10, fixedLength: true, unicode: false),
                        CompType = c.String(maxLength: 10, fixedLength: true, unicode: false),
                        Component = c.String(maxLength: 10, fixedLength: true, unicode: false),
                        WO = c.Decimal(precision: 18, scale: 2),
                        EMGroup = c.Int(),
                        CostType = c.Int(),
                        INLocTrans = c.Long(),
                        INTrans = c.Long(),
                        GLCo = c.Int(nullable: false),
                        GLUnitAcct = c.Int(),
                        NonGLUnitAcct = c.Int(),
                        GLRsAcct = c.Int(),
                        NonGLRsAcct = c.Int(),
                        GLDiscAcct = c.Int(),
                        NonGLDiscAcct = c.Int(),
                        GLTaxAcct = c.Int(),
                        NonGLTaxAcct = c.Int(),
                        GLRetgAcct = c.Int(),
                        NonGLRetgAcct = c.Int(),
                        GLXferTaxAcct = c.Int(),
                        NonGLXferTaxAcct = c.Int(),
                        GLVarAcct = c.Int(),
                        NonGLVarAcct = c.Int(),
                        HaulTaxYN = c.String(maxLength: 1, fixedLength: true, unicode: false),
                        TaxGroupXfer = c.String(maxLength: 9, unicode: false),
                        TaxCodeXfer = c.String(maxLength: 9, unicode: false),
                        TaxPhase = c.String(maxLength: 10, unicode: false),
                        TaxCostCode = c.String(maxLength: 10, fixedLength: true, unicode: false),
                        TaxCostType = c.Int(),
                        TaxCostCodeXfer = c.String(maxLength: 10, unicode: false),
                        PostGLCo = c.Int(),
                        TaxBasisXfer = c.Decimal(precision: 18, scale: 2),
                        TaxBasisXferECM = c.String(maxLength: 1, fixedLength: true, unicode: false),
                        DetCode = c.Int(),
                        GSTtaxAmt = c.Decimal(precision: 18, scale: 2),
                        GSTrecoverable = c.String(maxLength: 1, fixedLength: true, unicode: false),
                        GSTrecoverableAmt = c.Decimal(precision: 18, scale: 2),
                        GSTrebatePct = c.Decimal(precision: 18, scale: 2),
                        SupplierInvDate = c.DateTime(precision: 0),
                        SupplierInvId = c.String(maxLength: 15, unicode: false),
                        ApprSeq = c.Int(nullable: false),
                        TotalInvFundsReq = c.Int(nullable: false),
                        PlannedBuy = c.Int(),
                        SchedOrder = c.Int(),
                        PSLGLOffsetAcct = c.Int(),
                        udConv = c.String(maxLength: 1, fixedLength: true, unicode: false),
                        udConvFactor = c.Decimal(precision: 18, scale: 2),
                        POITKeyID = c.Int(),
                        CurrCost = c.Decimal(precision: 18, scale: 2),
                        CurRetgCost = c.Decimal(precision: 18, scale: 2),
                        APNewReconcStatus = c.String(maxLength: 1, fixedLength: true, unicode: false),
                        UniqAttchID = c.Guid(),
                        POTransRef = c.Long(),
                        udCGCTableID = c.Guid(),
                        ExpUnits = c.Decimal(precision: 18, scale: 2),
                        CurrentUM = c.String(maxLength: 3, fixedLength: true, unicode: false),
                        CI = c.String(maxLength: 30, unicode: false),
                        CITransPct = c.Decimal(precision: 18, scale: 2),
                        OldCITransPct = c.Decimal(precision: 18, scale: 2),
                        PCLockYN = c.String(maxLength: 1, fixedLength: true, unicode: false),
                        ECOtyp = c.String(maxLength: 10, unicode: false),
                        ECOID = c.String(maxLength: 10, unicode: false),
                        TaxAdjYN = c.String(maxLength: 1, fixedLength: true, unicode: false),
                        ECOWork = c.String(maxLength: 60, unicode: false),
                        ReceiveQty = c.Decimal(precision: 18, scale: 2),
                        BilledQty = c.Decimal(precision: 18, scale: 2),
                        BackOrderYN = c.String(maxLength: 1, fixedLength: true, unicode: false),
                        ExpCost = c.Decimal(precision: 18, scale: 2),
                        BackCost = c.Decimal(precision: 18, scale: 2),
                        OldUnits = c.Decimal(precision: 18, scale: 2),
                        OldUM = c.String(maxLength: 3, fixedLength: true, unicode: false),
                        OldUnitCost = c.Decimal(precision: 18, scale: 2),
                        OldECM = c.String(maxLength: 1, fixedLength: true, unicode: false),
                        OldCurUnitCost = c.Decimal(precision: 18, scale: 2),
                        OldCurECM = c.String(maxLength: 1, fixedLength: true, unicode: false),
                        SLAddonExpYN = c.String(maxLength: 1, fixedLength: true, unicode: false),
                        MSTrans = c.Int(),
                        ENOTrans = c.Int(),
                        keyid = c.Long(nullable: false, identity: true),
                        udPO = c.String(maxLength: 10, unicode: false),
                        udOrigMatlCost = c.Decimal(precision: 18, scale: 2),
                        udRev = c.String(maxLength: 10, unicode: false),
                        udTotalCost = c.Decimal(precision: 18, scale: 2),
                        udPQItem = c.Int(),
                        UploadVAL = c.String(maxLength: 1, fixedLength: true, unicode: false, defaultValueSql: "('N')"),
                        CreatedOn = c.DateTime(nullable: false, precision: 0),
                        CreatedBy = c.String(nullable: false, maxLength: 128, unicode: false),
                        UpdatedOn = c.DateTime(nullable: false, precision: 0),
                        UpdatedBy = c.String(nullable: false, maxLength: 128, unicode: false),
                        DBTimestamp = c.Binary(nullable: false, storeType: CommonDB.TimestampColumnType),
                    })
                .PrimaryKey(t => t.keyid)
                .Index(t => t.DBTimestamp, unique: true, name: "idx_POIT_Timestamp");
            
            CreateTable(
                "viewpoint.vAPVendor",
                c => new
                    {
                        VendorGroup = c.String(nullable: false, maxLength: 2, fixedLength: true, unicode: false),
                        Vendor = c.Int(nullable: false),
                        Name = c.String(nullable: false, maxLength: 60, unicode: false),
                        Address = c.String(maxLength: 60, unicode: false),
                        City = c.String(maxLength: 30, unicode: false),
                        State = c.String(maxLength: 4, fixedLength: true, unicode: false),
                        Country = c.String(maxLength: 2, fixedLength: true, unicode: false),
                        Zip = c.String(maxLength: 12, fixedLength: true, unicode: false),
                        Notes = c.String(storeType: "text"),
                        keyid = c.Long(nullable: false, identity: true),
                        CreatedBy = c.String(nullable: false, maxLength: 128, unicode: false),
                        CreateOn = c.DateTime(nullable: false, precision: 0),
                        UpdatedBy = c.String(maxLength: 128, unicode: false),
                        UpdatedOn = c.DateTime(precision: 0),
                        DBTimestamp = c.Binary(nullable: false, storeType: CommonDB.TimestampColumnType),
                    })
                .PrimaryKey(t => t.keyid)
                .Index(t => t.DBTimestamp, unique: true, name: "idx_Vendor_Timestamp");
            
            AddColumn("importx.ErrorLog", "CustID", c => c.Int());
            AddColumn("importx.ErrorLog", "Comments", c => c.String(storeType: "nvarchar(max)"));
            AddColumn("importx.ErrorLog", "RecStatus", c => c.Int());
            AddColumn("importx.ErrorLog", "CreatedBy", c => c.String(nullable: false, maxLength: 128));
            AddColumn("importx.ErrorLog", "CreatedOn", c => c.DateTime(nullable: false));
            AddColumn("importx.ErrorLog", "UpdatedBy", c => c.String(maxLength: 128));
            AddColumn("importx.ErrorLog", "UpdatedOn", c => c.DateTime());
            AddColumn("importx.Log", "CustID", c => c.Int());
            AddColumn("importx.Log", "Comments", c => c.String(storeType: "nvarchar(max)"));
            AddColumn("importx.Log", "RecStatus", c => c.Int());
            AddColumn("importx.Log", "CreatedBy", c => c.String(nullable: false, maxLength: 128));
            AddColumn("importx.Log", "CreatedOn", c => c.DateTime(nullable: false));
            AddColumn("importx.Log", "UpdatedBy", c => c.String(maxLength: 128));
            AddColumn("importx.Log", "UpdatedOn", c => c.DateTime());
            AddColumn("importx.SessionLogItem", "CustID", c => c.Int());
            AddColumn("importx.SessionLogItem", "Comments", c => c.String(storeType: "nvarchar(max)"));
            AddColumn("importx.SessionLogItem", "RecStatus", c => c.Int());
            AddColumn("importx.SessionLogItem", "CreatedBy", c => c.String(nullable: false, maxLength: 128));
            AddColumn("importx.SessionLogItem", "CreatedOn", c => c.DateTime(nullable: false));
            AddColumn("importx.SessionLogItem", "UpdatedBy", c => c.String(maxLength: 128));
            AddColumn("importx.SessionLogItem", "UpdatedOn", c => c.DateTime());
        }
        
        public override void Down()
        {
            DropIndex("viewpoint.vAPVendor", "idx_Vendor_Timestamp");
            DropIndex("viewpoint.igxPOIT", "idx_POIT_Timestamp");
            DropIndex("viewpoint.igxPOCO", "idx_POCO_Timestamp");
            DropIndex("viewpoint.igxArTran", "idx_ArTran_Timestamp");
            DropColumn("importx.SessionLogItem", "UpdatedOn");
            DropColumn("importx.SessionLogItem", "UpdatedBy");
            DropColumn("importx.SessionLogItem", "CreatedOn");
            DropColumn("importx.SessionLogItem", "CreatedBy");
            DropColumn("importx.SessionLogItem", "RecStatus");
            DropColumn("importx.SessionLogItem", "Comments");
            DropColumn("importx.SessionLogItem", "CustID");
            DropColumn("importx.Log", "UpdatedOn");
            DropColumn("importx.Log", "UpdatedBy");
            DropColumn("importx.Log", "CreatedOn");
            DropColumn("importx.Log", "CreatedBy");
            DropColumn("importx.Log", "RecStatus");
            DropColumn("importx.Log", "Comments");
            DropColumn("importx.Log", "CustID");
            DropColumn("importx.ErrorLog", "UpdatedOn");
            DropColumn("importx.ErrorLog", "UpdatedBy");
            DropColumn("importx.ErrorLog", "CreatedOn");
            DropColumn("importx.ErrorLog", "CreatedBy");
            DropColumn("importx.ErrorLog", "RecStatus");
            DropColumn("importx.ErrorLog", "Comments");
            DropColumn("importx.ErrorLog", "CustID");
            DropTable("viewpoint.vAPVendor");
            DropTable("viewpoint.igxPOIT");
            DropTable("viewpoint.igxPOCO");
            DropTable("viewpoint.igxArTran");
        }
    }
}
