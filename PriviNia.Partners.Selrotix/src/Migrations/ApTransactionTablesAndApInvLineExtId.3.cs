namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class ApTransactionTablesAndApInvLineExtId : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            CreateTable(
                "dbo.A1_INTERNAL_VpApTransAr",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        CreationDate = c.DateTime(nullable: false),
                        SaveStatus = c.Int(nullable: false),
                        SaveRetryCount = c.Int(nullable: false),
                        ProcessRetryCount = c.Int(nullable: false),
                        ProcessStatus = c.Int(nullable: false),
                        SourceRecordId = c.Decimal(nullable: false, precision: 18, scale: 2),
                        RecClassReference = c.Decimal(nullable: false, precision: 18, scale: 2),
                        CompanyNumber = c.Decimal(nullable: false, precision: 18, scale: 2),
                        ExportDate = c.DateTime(nullable: false),
                        LastSavedBuildVersion = c.Int(nullable: false),
                        StagingDbCreationDate = c.DateTime(),
                        FinalDbCreationDate = c.DateTime(),
                        FinalSaveStatus = c.Int(),
                        FinalSaveRetryCount = c.Int(),
                        FinalSaveRemarks = c.String(),
                        StagingRecPostingResult = c.String(),
                        StagingRecRetryCycle0PostingResult = c.Int(),
                        StagingRecRetryCycle1PostingResult = c.Int(),
                        StagingRecRetryCycle2PostingResult = c.Int(),
                        StagingRecRetryCycle3PostingResult = c.Int(),
                        StagingRecRetryCycle4PostingResult = c.Int(),
                        VendorGroup = c.Decimal(precision: 18, scale: 2),
                        Vendor = c.Decimal(precision: 18, scale: 2),
                        InvTotal = c.Decimal(precision: 18, scale: 2),
                        APRef = c.String(),
                        OpenYN = c.String(maxLength: 1),
                        PaidAmount = c.Decimal(precision: 18, scale: 2),
                        RetainageAmount = c.Decimal(precision: 18, scale: 2),
                        FinalSavedBuildVersion = c.Int(nullable: false),
                        ActualPostingRecRetryCycle = c.Int(nullable: false),
                        TransMonth = c.DateTime(nullable: false),
                        InvDate = c.DateTime(nullable: false),
                        InUseBatchId = c.Int(),
                        BatchId = c.Int(),
                        IsSuccessful = c.Boolean(nullable: false),
                        Message = c.String(),
                        MasterDataExtId = c.String(),
                        LastPostingDate = c.DateTime(),
                        FinalRecRetryCyclePostingResult = c.Int(),
                        IsPurged = c.Boolean(nullable: false),
                        MasterDataExtIdCrc = c.Long(),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.A1_INTERNAL_VpApInv",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        CreationDate = c.DateTime(nullable: false),
                        SaveStatus = c.Int(nullable: false),
                        SaveRetryCount = c.Int(nullable: false),
                        ProcessRetryCount = c.Int(nullable: false),
                        ProcessStatus = c.Int(nullable: false),
                        d_APCo = c.Decimal(nullable: false, precision: 18, scale: 2),
                        d_APTrans = c.Decimal(nullable: false, precision: 18, scale: 2),
                        d_APRef = c.String(maxLength: 15),
                        d_InvDate = c.DateTime(nullable: false),
                        d_IsWorkCompleteFlag = c.String(maxLength: 1),
                        d_VendorGroup = c.Decimal(nullable: false, precision: 18, scale: 2),
                        d_Vendor = c.Decimal(nullable: false, precision: 18, scale: 2),
                        d_VendorSeq = c.Decimal(nullable: false, precision: 18, scale: 2),
                        d_InvSeq = c.Int(nullable: false),
                        d_InvTotal = c.Decimal(nullable: false, precision: 18, scale: 2),
                        d_InvSubtotal = c.Decimal(nullable: false, precision: 18, scale: 2),
                        d_TaxTotal = c.Decimal(nullable: false, precision: 18, scale: 2),
                        d_DiscTaken = c.Decimal(nullable: false, precision: 18, scale: 2),
                        d_Notes = c.String(),
                        d_RecType = c.Int(nullable: false),
                        d_CMRef = c.String(maxLength: 10),
                        d_Description = c.String(maxLength: 254),
                        d_OpenYN = c.String(maxLength: 1, defaultValue: "Y"),
                        d_Purge = c.String(maxLength: 1),
                        d_Status = c.String(maxLength: 1),
                        d_InUseMth = c.DateTime(nullable: false),
                        d_InUseBatchId = c.Int(nullable: false),
                        d_BatchUserMemo = c.String(maxLength: 1),
                        UniqueAttchID = c.Int(),
                        d_UniqueAttchID = c.String(maxLength: 40),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.A1_INTERNAL_VpApInvLine",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        CreationDate = c.DateTime(nullable: false),
                        SaveStatus = c.Int(nullable: false),
                        SaveRetryCount = c.Int(nullable: false),
                        ProcessRetryCount = c.Int(nullable: false),
                        ProcessStatus = c.Int(nullable: false),
                        d_APCo = c.Decimal(nullable: false, precision: 18, scale: 2),
                        d_APTrans = c.Decimal(nullable: false, precision: 18, scale: 2),
                        d_APLine = c.Int(nullable: false),
                        d_LineType = c.Int(nullable: false),
                        d_PO = c.String(maxLength: 30),
                        d_POItem = c.Decimal(nullable: false, precision: 18, scale: 2),
                        d_POItemLine = c.Decimal(nullable: false, precision: 18, scale: 2),
                        d_WO = c.String(maxLength: 20),
                        d_WOItem = c.Decimal(nullable: false, precision: 18, scale: 2),
                        d_LineDesc = c.String(maxLength: 254),
                        d_Units = c.Decimal(nullable: false, precision: 18, scale: 2),
                        d_UnitCost = c.Decimal(nullable: false, precision: 18, scale: 2),
                        d_ECM = c.String(maxLength: 1, defaultValue: "E"),
                        d_Amount = c.Decimal(nullable: false, precision: 18, scale: 2),
                        d_TaxAmt = c.Decimal(nullable: false, precision: 18, scale: 2),
                        d_Taxable = c.Boolean(nullable: false),
                        d_JCCo = c.String(maxLength: 3),
                        d_CCJob = c.String(maxLength: 10),
                        d_PhaseGroup = c.Decimal(nullable: false, precision: 18, scale: 2),
                        d_Phase = c.String(maxLength: 20),
                        d_JCCType = c.String(maxLength: 10),
                        d_Source = c.String(maxLength: 10),
                        d_PayType = c.Int(),
                        d_Equipment = c.String(maxLength: 10),
                        d_VendGroup = c.Decimal(nullable: false, precision: 18, scale: 2),
                        d_Vendor = c.Decimal(nullable: false, precision: 18, scale: 2),
                        d_MatlGroup = c.Decimal(nullable: false, precision: 18, scale: 2),
                        d_InvMatlCategory = c.String(maxLength: 1),
                        d_Material = c.String(maxLength: 20),
                        d_PRCo = c.String(maxLength: 3),
                        d_PRGroup = c.Decimal(nullable: false, precision: 18, scale: 2),
                        d_PRPayGroup = c.Decimal(nullable: false, precision: 18, scale: 2),
                        d_PREndDate = c.Decimal(nullable: false, precision: 18, scale: 2),
                        d_PREmp = c.Decimal(nullable: false, precision: 18, scale: 2),
                        d_PRSeq = c.Decimal(nullable: false, precision: 18, scale: 2),
                        d_FromDate = c.DateTime(nullable: false),
                        d_ToDate = c.DateTime(nullable: false),
                        d_FromTime = c.DateTime(),
                        d_ToTime = c.DateTime(),
                        d_INCo = c.String(maxLength: 3),
                        d_Loc = c.String(maxLength: 10),
                        d_MO = c.String(maxLength: 10),
                        d_MOItem = c.Decimal(nullable: false, precision: 18, scale: 2),
                        d_PMCo = c.Decimal(nullable: false, precision: 18, scale: 2),
                        d_Project = c.String(maxLength: 10),
                        d_PMPayType = c.Decimal(nullable: false, precision: 18, scale: 2),
                        d_PhaseGroup2 = c.Decimal(nullable: false, precision: 18, scale: 2),
                        d_Phase2 = c.String(maxLength: 20),
                        d_CostType2 = c.Decimal(nullable: false, precision: 18, scale: 2),
                        d_Employee = c.Decimal(nullable: false, precision: 18, scale: 2),
                        d_GLCo = c.String(maxLength: 3),
                        d_GLAcct = c.String(maxLength: 20),
                        d_SMCo = c.String(maxLength: 3),
                        d_WorkOrder = c.Decimal(nullable: false, precision: 18, scale: 2),
                        d_Scope = c.Decimal(nullable: false, precision: 18, scale: 2),
                        d_SMWorkCompleted = c.String(maxLength: 1),
                        d_SL = c.String(maxLength: 30),
                        d_SLItem = c.Decimal(nullable: false, precision: 18, scale: 2),
                        d_JBBillNumber = c.Decimal(nullable: false, precision: 18, scale: 2),
                        d_InvLineExtId = c.String(maxLength: 128),
                    })
                .PrimaryKey(t => t.Id);
            
        }
        
        public override void Down()
        {
            DropTable("dbo.A1_INTERNAL_VpApInvLine");
            DropTable("dbo.A1_INTERNAL_VpApInv");
            DropTable("dbo.A1_INTERNAL_VpApTransAr");
        }
    }
}
