namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class AddDownloadError : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            CreateTable(
                "dbo.BillingTransactionLogs",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        ELG_ELIGIBILITY_ID = c.Long(nullable: false),
                        MBR_MEMBER_ID = c.Int(nullable: false),
                        MEMBER_PARTNER_CODE = c.String(maxLength: 50, unicode: false),
                        GRP_PARTNER_CODE = c.String(maxLength: 50, unicode: false),
                        SBGRP_CODE = c.String(maxLength: 50, unicode: false),
                        SBGRP_NAME = c.String(maxLength: 100, unicode: false),
                        PREM_MONTH = c.DateTime(nullable: false, precision: 0),
                        EFFECTIVE_DATE = c.DateTime(nullable: false, precision: 0),
                        EXPIRATION_DATE = c.DateTime(nullable: false, precision: 0),
                        STS = c.String(nullable: false, maxLength: 10, unicode: false),
                        BenefitType = c.String(nullable: false, maxLength: 10, unicode: false),
                        BatchByMonth = c.DateTime(nullable: false, precision: 0),
                        LAST_UPDATE_DATE = c.DateTime(nullable: false, precision: 0),
                        DeletedActionType = c.String(nullable: false, maxLength: 10, unicode: false),
                        FeedType = c.String(nullable: false, maxLength: 50, unicode: false),
                        Smallgroup_PARTNER_CODE = c.String(nullable: false, maxLength: 50, unicode: false),
                        FK_OWNER_ELIG_ID = c.Long(nullable: false),
                        TerminationDate = c.DateTime(nullable: false, precision: 0),
                        TerminationReasonCode = c.String(nullable: false, maxLength: 10, unicode: false),
                        EmploymentType = c.Int(nullable: false),
                        FULL_NAME_CID = c.String(nullable: false, maxLength: 20, unicode: false),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.BillingTransactionPersonLogs",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        ELG_ELIGIBILITY_ID = c.Long(nullable: false),
                        MBR_MEMBER_ID = c.Int(nullable: false),
                        DT_DOB = c.DateTime(nullable: false, precision: 0),
                        TX_FULL_NAME = c.String(nullable: false, maxLength: 50, unicode: false),
                        TX_FIRST_NAME = c.String(nullable: false, maxLength: 50, unicode: false),
                        TX_LAST_NAME = c.String(nullable: false, maxLength: 50, unicode: false),
                        TX_SSNO = c.String(maxLength: 50, unicode: false),
                        TX_MIDDLE_NAME = c.String(maxLength: 50, unicode: false),
                        TX_NAME_PREFIX = c.String(maxLength: 5, unicode: false),
                        TX_NAME_SUFFIX = c.String(maxLength: 5, unicode: false),
                        CD_GENDER = c.String(maxLength: 10, unicode: false),
                        CD_MARITAL_STATUS = c.String(nullable: false, maxLength: 10, unicode: false),
                        CD_RELATION_CODE = c.String(nullable: false, maxLength: 10, unicode: false),
                        IN_EN_STUDENT_STATUS = c.String(nullable: false, maxLength: 10, unicode: false),
                        CD_DISABILTIY_STATUS = c.String(nullable: false, maxLength: 10, unicode: false),
                        IS_PRIMARY = c.String(nullable: false, maxLength: 10, unicode: false),
                        LAST_UPDATE_DATE = c.DateTime(nullable: false, precision: 0),
                        DeletedActionType = c.String(nullable: false, maxLength: 10, unicode: false),
                        PersonExternalID = c.String(nullable: false, maxLength: 40, unicode: false),
                        DT_COBRA_BEGIN_DATE = c.DateTime(),
                        DT_COBRA_END_DATE = c.DateTime(),
                        TX_COBRA_BENEFIT_END_TYPE = c.String(maxLength: 50, unicode: false),
                        LAST_HIRE_DT = c.DateTime(),
                        TX_EMPL_ID = c.String(maxLength: 15, unicode: false),
                        DT_RETIRE_DT = c.DateTime(),
                        BenefitType = c.String(nullable: false, maxLength: 10, unicode: false),
                        FeedType = c.String(nullable: false, maxLength: 50, unicode: false),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.BillingTransactionAddressLogs",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        ELG_ELIGIBILITY_ID = c.Long(nullable: false),
                        MBR_MEMBER_ID = c.Int(nullable: false),
                        AddressExternalID = c.String(nullable: false, maxLength: 40, unicode: false),
                        PersonExternalID = c.String(nullable: false, maxLength: 40, unicode: false),
                        TX_ADDR1 = c.String(nullable: false, maxLength: 100, unicode: false),
                        TX_ADDR2 = c.String(maxLength: 100, unicode: false),
                        TX_CITY = c.String(nullable: false, maxLength: 50, unicode: false),
                        TX_STATE = c.String(nullable: false, maxLength: 10, unicode: false),
                        TX_COUNTRY = c.String(nullable: false, maxLength: 10, unicode: false),
                        TX_ZIP_CODE = c.String(nullable: false, maxLength: 10, unicode: false),
                        AdressType = c.String(maxLength: 10, unicode: false),
                        LAST_UPDATE_DATE = c.DateTime(nullable: false, precision: 0),
                        DeletedActionType = c.String(nullable: false, maxLength: 10, unicode: false),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.BillingTransactionCommunicationLogs",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        ELG_ELIGIBILITY_ID = c.Long(nullable: false),
                        MBR_MEMBER_ID = c.Int(nullable: false),
                        CommunicationID = c.String(nullable: false, maxLength: 40, unicode: false),
                        PersonExternalID = c.String(maxLength: 40, unicode: false),
                        PhoneNumber = c.String(nullable: false, maxLength: 40, unicode: false),
                        CommPurpose = c.String(nullable: false, maxLength: 40, unicode: false),
                        CommType = c.String(nullable: false, maxLength: 40, unicode: false),
                        LAST_UPDATE_DATE = c.DateTime(nullable: false, precision: 0),
                        DeletedActionType = c.String(nullable: false, maxLength: 10, unicode: false),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.BillingTransactionEmailLogs",
                c => new
                    {
                        Id = c.Long(nullable: false, identity: true),
                        ELG_ELIGIBILITY_ID = c.Long(nullable: false),
                        MBR_MEMBER_ID = c.Int(nullable: false),
                        CommunicationID = c.String(nullable: false, maxLength: 40, unicode: false),
                        PersonExternalID = c.String(maxLength: 40, unicode: false),
                        CommPurpose = c.String(nullable: false, maxLength: 40, unicode: false),
                        LAST_UPDATE_DATE = c.DateTime(nullable: false, precision: 0),
                        DeletedActionType = c.String(nullable: false, maxLength: 10, unicode: false),
                        CommType = c.String(nullable: false, maxLength: 40, unicode: false),
                        EmailAddress = c.String(nullable: false, maxLength: 40, unicode: false),
                    })
                .PrimaryKey(t => t.Id);
            
            AlterColumn("dbo.FileDownLoads", "FileSuccessfullTime", c => c.DateTime(nullable: false, precision: 0));
            AlterColumn("dbo.FileDownLoads", "ErrorType", c => c.String(nullable: false, maxLength: 500, unicode: true));
            AlterColumn("dbo.FileDownLoads", "DownSuccessfullTime", c => c.DateTime(nullable: false, precision: 0));
            AlterColumn("dbo.FileDownLoads", "ProcessSuccessfullTime", c => c.DateTime(nullable: false, precision: 0));
            AlterColumn("dbo.FileDownLoads", "ZipFileName", c => c.String(nullable: false, maxLength: 50, unicode: false));
            AlterColumn("dbo.FileDownLoads", "ZipFilePath", c => c.String(nullable: false, maxLength: 300, unicode: false));
            AlterColumn("dbo.FileDownLoads", "SmallGroupFileName", c => c.String(nullable: false, maxLength: 50, unicode: false));
            AlterColumn("dbo.FileDownLoads", "SmallGroupFilePath", c => c.String(nullable: false, maxLength: 300, unicode: false));
            AlterColumn("dbo.FileDownLoads", "TransactionFileName", c => c.String(nullable: false, maxLength: 50, unicode: false));
            AlterColumn("dbo.FileDownLoads", "TransactionFilePath", c => c.String(nullable: false, maxLength: 300, unicode: false));
            AlterColumn("dbo.FileDownLoads", "PersonFilePath", c => c.String(nullable: false, maxLength: 300, unicode: false));
            AlterColumn("dbo.FileDownLoads", "AddressFileName", c => c.String(nullable: false, maxLength: 50, unicode: false));
            AlterColumn("dbo.FileDownLoads", "AddressFilePath", c => c.String(nullable: false, maxLength: 300, unicode: false));
            AlterColumn("dbo.FileDownLoads", "CommunicationFileName", c => c.String(nullable: false, maxLength: 50, unicode: false));
            AlterColumn("dbo.FileDownLoads", "CommunicationFilePath", c => c.String(nullable: false, maxLength: 300, unicode: false));
            AlterColumn("dbo.FileDownLoads", "EmailFileName", c => c.String(nullable: false, maxLength: 50, unicode: false));
            AlterColumn("dbo.FileDownLoads", "EmailFilePath", c => c.String(nullable: false, maxLength: 300, unicode: false));
            AlterColumn("dbo.FileDownLoads", "LastUpdatedDate", c => c.DateTime(nullable: false, precision: 0));
            AlterColumn("dbo.FileDownLoads", "LastUpdatedBy", c => c.String(nullable: false, maxLength: 50, unicode: false));
            AlterColumn("dbo.FileDownLoads", "FileDownLoadSas", c => c.String(nullable: false, maxLength: 750, unicode: false));
            AlterColumn("dbo.FileDownLoads", "DownStatus", c => c.String(nullable: false, maxLength: 15, unicode: false));
            AlterColumn("dbo.FileDownLoads", "ProcessStatus", c => c.String(nullable: false, maxLength: 15, unicode: false));
            AlterColumn("dbo.FileDownLoads", "FileStatus", c => c.String(nullable: false, maxLength: 15, unicode: false));
            AlterColumn("dbo.FileDownLoads", "SourceThirdPartyEntity", c => c.String(nullable: false, maxLength: 50, unicode: false));
            AlterColumn("dbo.FileDownLoads", "FileDownLoadId", c => c.String(nullable: false, maxLength: 30, unicode: false));
            AlterColumn("dbo.FileDownLoads", "FileType", c => c.String(nullable: false, maxLength: 50, unicode: false));
            AlterColumn("dbo.FileDownLoads", "OwnerOrganizationName", c => c.String(nullable: false, maxLength: 100, unicode: false));
            AlterColumn("dbo.FileDownLoads", "BenefitTypeCode", c => c.String(nullable: false, maxLength: 15, unicode: false));
            AlterColumn("dbo.FileDownLoads", "LOBCode", c => c.String(nullable: false, maxLength: 15, unicode: false));
            AlterColumn("dbo.LogDetails", "RecordCount", c => c.Int(nullable: false));
            AlterColumn("dbo.LogDetails", "FileType", c => c.String(maxLength: 25, unicode: false));
            AlterColumn("dbo.LogDetails", "BenefitTypeCode", c => c.String(maxLength: 15, unicode: false));
            AlterColumn("dbo.LogDetails", "LOBCode", c => c.String(maxLength: 15, unicode: false));
            AlterColumn("dbo.LogDetails", "SourceThirdPartyEntity", c => c.String(maxLength: 50, unicode: false));
            AlterColumn("dbo.LogDetails", "DownSuccessfullTime", c => c.DateTime(nullable: false, precision: 0));
            AlterColumn("dbo.LogDetails", "ProcessSuccessfullTime", c => c.DateTime(nullable: false, precision: 0));
            AlterColumn("dbo.LogDetails", "LastUpdatedDate", c => c.DateTime(nullable: false, precision: 0));
            AlterColumn("dbo.LogDetails", "LastUpdatedBy", c => c.String(maxLength: 50, unicode: false));
        }
        
        public override void Down()
        {
            AlterColumn("dbo.LogDetails", "LastUpdatedBy", c => c.String(maxLength: 50));
            AlterColumn("dbo.LogDetails", "LastUpdatedDate", c => c.DateTime(nullable: false));
            AlterColumn("dbo.LogDetails", "ProcessSuccessfullTime", c => c.DateTime(nullable: false));
            AlterColumn("dbo.LogDetails", "DownSuccessfullTime", c => c.DateTime(nullable: false));
            AlterColumn("dbo.LogDetails", "SourceThirdPartyEntity", c => c.String(maxLength: 50));
            AlterColumn("dbo.LogDetails", "LOBCode", c => c.String(maxLength: 15));
            AlterColumn("dbo.LogDetails", "BenefitTypeCode", c => c.String(maxLength: 15));
            AlterColumn("dbo.LogDetails", "FileType", c => c.String(maxLength: 25));
            AlterColumn("dbo.LogDetails", "RecordCount", c => c.Int(nullable: false));
            AlterColumn("dbo.FileDownLoads", "LOBCode", c => c.String(maxLength: 15));
            AlterColumn("dbo.FileDownLoads", "BenefitTypeCode", c => c.String(nullable: false, maxLength: 15));
            AlterColumn("dbo.FileDownLoads", "OwnerOrganizationName", c => c.String(maxLength: 100));
            AlterColumn("dbo.FileDownLoads", "FileType", c => c.String(nullable: false, maxLength: 15));
            AlterColumn("dbo.FileDownLoads", "FileDownLoadId", c => c.String(nullable: false, maxLength: 30));
            AlterColumn("dbo.FileDownLoads", "SourceThirdPartyEntity", c => c.String(nullable: false, maxLength: 50));
            AlterColumn("dbo.FileDownLoads", "FileStatus", c => c.String(nullable: false, maxLength: 15));
            AlterColumn("dbo.FileDownLoads", "ProcessStatus", c => c.String(nullable: false, maxLength: 15));
            AlterColumn("dbo.FileDownLoads", "DownStatus", c => c.String(nullable: false, maxLength: 15));
            AlterColumn("dbo.FileDownLoads", "FileDownLoadSas", c => c.String(nullable: false, maxLength: 500));
            AlterColumn("dbo.FileDownLoads", "LastUpdatedBy", c => c.String(nullable: false, maxLength: 50));
            AlterColumn("dbo.FileDownLoads", "LastUpdatedDate", c => c.DateTime(nullable: false));
            AlterColumn("dbo.FileDownLoads", "EmailFilePath", c => c.String(unicode: false));
            AlterColumn("dbo.FileDownLoads", "EmailFileName", c => c.String(unicode: false));
            AlterColumn("dbo.FileDownLoads", "CommunicationFilePath", c => c.String(nullable: false, maxLength: 300, unicode: false));
            AlterColumn("dbo.FileDownLoads", "CommunicationFileName", c => c.String(nullable: false, maxLength: 50, unicode: false));
            AlterColumn("dbo.FileDownLoads", "AddressFilePath", c => c.String(nullable: false, maxLength: 300, unicode: false));
            AlterColumn("dbo.FileDownLoads", "AddressFileName", c => c.String(nullable: false, maxLength: 50, unicode: false));
            AlterColumn("dbo.FileDownLoads", "PersonFilePath", c => c.String(nullable: false, maxLength: 300, unicode: false));
            AlterColumn("dbo.FileDownLoads", "TransactionFilePath", c => c.String(nullable: false, maxLength: 300, unicode: false));
            AlterColumn("dbo.FileDownLoads", "TransactionFileName", c => c.String(nullable: false, maxLength: 50, unicode: false));
            AlterColumn("dbo.FileDownLoads", "SmallGroupFilePath", c => c.String(nullable: false, maxLength: 300, unicode: false));
            AlterColumn("dbo.FileDownLoads", "SmallGroupFileName", c => c.String(nullable: false, maxLength: 50, unicode: false));
            AlterColumn("dbo.FileDownLoads", "ZipFilePath", c => c.String(nullable: false, maxLength: 300, unicode: false));
            AlterColumn("dbo.FileDownLoads", "ZipFileName", c => c.String(nullable: false, maxLength: 50, unicode: false));
            AlterColumn("dbo.FileDownLoads", "ProcessSuccessfullTime", c => c.DateTime(nullable: false));
            AlterColumn("dbo.FileDownLoads", "DownSuccessfullTime", c => c.DateTime(nullable: false));
            AlterColumn("dbo.FileDownLoads", "ErrorType", c => c.String(nullable: false, maxLength: 500, unicode: false));
            AlterColumn("dbo.FileDownLoads", "FileSuccessfullTime", c => c.DateTime(nullable: false));
            DropTable("dbo.BillingTransactionEmailLogs");
            DropTable("dbo.BillingTransactionCommunicationLogs");
            DropTable("dbo.BillingTransactionAddressLogs");
            DropTable("dbo.BillingTransactionPersonLogs");
            DropTable("dbo.BillingTransactionLogs");
        }
    }
}
