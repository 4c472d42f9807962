namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public partial class ApTransactionTablesAndApInvLineExtId : DbMigration
    {
        public override void Up()
        {
            CreateTable(
                "dbo.ApTransactionDetails",
                c => new
                    {
                        OrganizationId = c.Int(nullable: false),
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        RecordDate = c.DateTime(nullable: false),
                        PackageId = c.Int(nullable: false),
                        AccessSystemUid = c.Int(nullable: false),
                        Uid = c.Int(nullable: false),
                        APTransaction = c.String(maxLength: 10),
                        TransSeq = c.String(maxLength: 15),
                        JCCo = c.String(maxLength: 30),
                        UDSource = c.String(maxLength: 10),
                        UniqueAttchID = c.Guid(),
                        Vendor = c.Int(nullable: false),
                        Message = c.String(),
                        PayMethod = c.String(maxLength: 1),
                        CMCo = c.Int(nullable: false),
                        CMAcct = c.Int(nullable: false),
                        CMRef = c.String(maxLength: 20),
                        InvDate = c.DateTime(),
                        ExpDate = c.DateTime(),
                        PayControl = c.String(maxLength: 10),
                        PrePaidProcessed = c.String(maxLength: 1),
                        Invoice = c.String(maxLength: 20),
                        InvDescription = c.String(maxLength: 30),
                        MasterPayCat = c.String(maxLength: 60),
                        MasterPayRef = c.String(maxLength: 60),
                        ValidationStatus = c.String(maxLength: 30),
                        InvProcformat = c.String(maxLength: 4),
                        RKeyID = c.String(maxLength: 12),
                        HideSplitInvoice = c.String(maxLength: 1),
                        ATMFileName = c.String(maxLength: 50),
                        ATMOffsetAmt = c.Decimal(precision: 18, scale: 2),
                        TotalCashDisc = c.Decimal(precision: 18, scale: 2),
                        NotInUse = c.String(maxLength: 10),
                        NotInUse2 = c.String(maxLength: 10),
                        NotInUse3 = c.Decimal(precision: 18, scale: 2),
                        NotInUse4 = c.Decimal(precision: 18, scale: 2),
                        HoldCode = c.String(maxLength: 10),
                        AdditionalInfo = c.String(maxLength: 60),
                        GSTrateOvrd = c.String(maxLength: 1),
                        IntercoRlsed = c.String(maxLength: 1),
                        OldVendor = c.Int(nullable: false),
                        OldVendorGroup = c.String(maxLength: 1),
                        Country = c.String(maxLength: 2),
                        VendGroup = c.String(nullable: false, maxLength: 1),
                        ChangedBy = c.String(maxLength: 128),
                        Loaded = c.Boolean(nullable: false),
                        LoadedOn = c.DateTime(),
                        LastUpdated = c.DateTime(nullable: false),
                        NumberOfLineItems = c.Int(),
                        PaymentInProcress = c.Boolean(nullable: false),
                        UpdatedFlag = c.String(maxLength: 1),
                        InUseBy = c.String(maxLength: 128),
                        InUseMth = c.DateTime(),
                        UIEntryRecord = c.Int(),
                        KeyID = c.Long(),
                        Supplier = c.String(maxLength: 2),
                        APRef = c.Decimal(precision: 18, scale: 2),
                        QualifierDescription = c.String(maxLength: 60),
                        QualifierValue = c.String(maxLength: 60),
                        ConfirmationCode = c.String(maxLength: 20),
                        ControlNumber = c.String(maxLength: 20),
                        BillGroups = c.String(maxLength: 32),
                        RelationshipID = c.String(maxLength: 32),
                        ChargeCenter = c.String(maxLength: 32),
                    })
                .PrimaryKey(t => t.ServiceDbId, clustered: false)
                .Index(t => new { t.OrganizationId, t.ServiceDbId }, name: "AK_OrganizationId_PrimaryKey", unique: true, clustered: true);
            
            CreateTable(
                "dbo.ApTransactionHeaders",
                c => new
                    {
                        OrganizationId = c.Int(nullable: false),
                        ServiceDbId = c.Int(nullable: false, identity: true),
                        RecordDate = c.DateTime(nullable: false),
                        PackageId = c.Int(nullable: false),
                        AccessSystemUid = c.Int(nullable: false),
                        Uid = c.Int(nullable: false),
                        JCCo = c.String(maxLength: 10),
                        PayMethod = c.String(maxLength: 15),
                        APTransaction = c.String(maxLength: 30),
                        TransSeq = c.String(maxLength: 1),
                        Vendor = c.Int(nullable: false),
                        UniqueAttchID = c.Guid(),
                        InvDate = c.DateTime(),
                        ExpDate = c.DateTime(),
                        PayControl = c.String(maxLength: 10),
                        PrePaidProcessed = c.String(maxLength: 1),
                        Invoice = c.String(maxLength: 1),
                        InvDescription = c.String(maxLength: 1),
                        ChangedBy = c.String(maxLength: 60),
                        MasterPayCat = c.String(maxLength: 60),
                        MasterPayRef = c.String(maxLength: 128),
                        UDSource = c.String(maxLength: 10),
                        CMCo = c.Int(nullable: false),
                        CMAcct = c.Int(nullable: false),
                        CMRef = c.String(maxLength: 10),
                        ValidationStatus = c.String(maxLength: 10),
                        Loaded = c.Boolean(nullable: false),
                        LoadedOn = c.DateTime(),
                        LastUpdated = c.DateTime(nullable: false),
                        InvProcformat = c.String(maxLength: 1),
                        NumberOfLineItems = c.Int(),
                        RKeyID = c.String(maxLength: 1),
                        HideSplitInvoice = c.Boolean(nullable: false),
                        ATMFileName = c.String(maxLength: 1),
                        ATMOffsetAmt = c.Decimal(precision: 18, scale: 2),
                        TotalCashDisc = c.Decimal(precision: 18, scale: 2),
                        NotInUse = c.String(maxLength: 10),
                        NotInUse2 = c.String(maxLength: 10),
                        NotInUse3 = c.Decimal(precision: 18, scale: 2),
                        NotInUse4 = c.Decimal(precision: 18, scale: 2),
                        HoldCode = c.String(maxLength: 10),
                        AdditionalInfo = c.String(maxLength: 60),
                        GSTrateOvrd = c.String(maxLength: 1),
                        ValidGSTanswers = c.String(maxLength: 1),
                        IntercoRlsed = c.String(maxLength: 1),
                        OldVendor = c.Int(nullable: false),
                        OldVendorGroup = c.String(maxLength: 1),
                        ExternalFileName = c.String(),
                        mAPRetentionHeld = c.String(maxLength: 1),
                        PaymentInProcess = c.Boolean(nullable: false),
                        UpdatedFlag = c.String(maxLength: 1),
                        InUseBy = c.String(maxLength: 50),
                        InUseMth = c.DateTime(),
                        UIEntryRecord = c.Int(),
                        Supplier = c.String(maxLength: 1),
                        APRef = c.Decimal(precision: 18, scale: 2),
                        QualifierDescription = c.String(maxLength: 10),
                        QualifierValue = c.String(maxLength: 10),
                        ConfirmationCode = c.String(maxLength: 1),
                        ControlNumber = c.String(maxLength: 1),
                        BillGroups = c.String(maxLength: 32),
                        RelationshipID = c.String(maxLength: 32),
                        ChargeCenter = c.String(maxLength: 32),
                        OpenedApproval = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId, clustered: false)
                .Index(t => new { t.OrganizationId, t.ServiceDbId }, name: "AK_OrganizationId_PrimaryKey", unique: true, clustered: true);
            
            AddColumn("dbo.ApInvoiceLineVps", "ExternalIdentifier", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.ApInvoiceLineVps", "ExternalIdentifier");
            DropTable("dbo.ApTransactionHeaders");
            DropTable("dbo.ApTransactionDetails");
        }
    }
}
