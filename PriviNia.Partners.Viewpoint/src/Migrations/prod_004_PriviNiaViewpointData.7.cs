namespace PriviNia.Partners.Viewpoint.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class prod_004_PriviNiaViewpointData : DbMigration
    {
        public override void Up()
        {
            AlterColumn("dbo.TB_RCPC", "CO_ID", c => c.String(maxLength: 5));
            AlterColumn("dbo.TB_RCPC", "RCP_CODE", c => c.String(maxLength: 4));
            AlterColumn("dbo.TB_RCPC", "AMOUNT", c => c.Decimal(precision: 18, scale: 2));
            AlterColumn("dbo.TB_RCPC", "APPLY_TO", c => c.String(maxLength: 5));
            AlterColumn("dbo.TB_RCPC", "OFFSET_ACCT", c => c.Int());
            AlterColumn("dbo.TB_RCPC", "REFERENCE", c => c.String(maxLength: 15));
            AlterColumn("dbo.TB_RCPC", "DESCRIPTION", c => c.String(maxLength: 80));
            AlterColumn("dbo.TB_RCPC", "DEPOSIT_DATE", c => c.DateTime());
            AlterColumn("dbo.TB_RCPC", "RCP_DATE", c => c.DateTime());
            AlterColumn("dbo.TB_RCPC", "KEYID", c => c.Long(nullable: false, identity: true));
            AlterColumn("dbo.TB_RCPC", "BatchId", c => c.Int());
            AlterColumn("dbo.TB_RCPC", "Adjust", c => c.Boolean(nullable: false));
            AlterColumn("dbo.TB_RCPC", "IntegrationCode", c => c.String(maxLength: 1));
            AlterColumn("dbo.TB_RCPC", "IntegrationErrorDesc", c => c.String(maxLength: 255));
            AlterColumn("dbo.TB_RCPC", "IsError", c => c.Boolean(nullable: false));
            AlterColumn("dbo.TB_RCPC", "BravitixErrorCode", c => c.String(maxLength: 4));
            AlterColumn("dbo.TB_RCPC", "CreatedBy", c => c.String(maxLength: 128));
            AlterColumn("dbo.TB_RCPC", "CreatedTs", c => c.DateTime(nullable: false));
            AlterColumn("dbo.TB_RCPC", "UpdatedBy", c => c.String(maxLength: 128));
            AlterColumn("dbo.TB_RCPC", "UpdatedTs", c => c.DateTime(nullable: false));
            AlterColumn("dbo.TB_RCPC", "ProcessLogId", c => c.Long());
            AlterColumn("dbo.TB_RCPC", "OpenYear", c => c.String(maxLength: 38));
            AlterColumn("dbo.TB_RCPC", "OpenMonth", c => c.String(maxLength: 38));
            AlterColumn("dbo.TB_RCPC", "Void", c => c.String(nullable: false, maxLength: 1));
            AlterColumn("dbo.TB_RCPH", "CO_ID", c => c.String(maxLength: 5));
            AlterColumn("dbo.TB_RCPH", "RCP_CODE", c => c.String(maxLength: 4));
            AlterColumn("dbo.TB_RCPH", "TOTAL", c => c.Decimal(precision: 18, scale: 2));
            AlterColumn("dbo.TB_RCPH", "DESCRIPTION", c => c.String(maxLength: 80));
            AlterColumn("dbo.TB_RCPH", "RECEIPT_DATE", c => c.DateTime());
            AlterColumn("dbo.TB_RCPH", "BATCH_ID", c => c.String(maxLength: 15));
            AlterColumn("dbo.TB_RCPH", "TRANS_NUM", c => c.Int());
            AlterColumn("dbo.TB_RCPH", "BALANCE", c => c.Decimal(precision: 18, scale: 2));
            AlterColumn("dbo.TB_RCPH", "APPLIED_AMT", c => c.Decimal(precision: 18, scale: 2));
            AlterColumn("dbo.TB_RCPH", "ADJUSTMENTS", c => c.Decimal(precision: 18, scale: 2));
            AlterColumn("dbo.TB_RCPH", "OVERRIDE_AR_INTEGRATION", c => c.Boolean(nullable: false));
            AlterColumn("dbo.TB_RCPH", "KEYID", c => c.Long(nullable: false, identity: true));
            AlterColumn("dbo.TB_RCPH", "BatchId", c => c.Int());
            AlterColumn("dbo.TB_RCPH", "IsCombineBatch", c => c.Boolean(nullable: false));
            AlterColumn("dbo.TB_RCPH", "CompanyName", c => c.String(maxLength: 20));
            AlterColumn("dbo.TB_RCPH", "System_Date", c => c.DateTime());
            AlterColumn("dbo.TB_RCPH", "End_of_Month_Date", c => c.DateTime());
            AlterColumn("dbo.TB_RCPH", "Void", c => c.String(nullable: false, maxLength: 1));
            AlterColumn("dbo.TB_RCPH", "UsePayAppAmount", c => c.Boolean(nullable: false));
            AlterColumn("dbo.TB_RCPH", "OnAccount", c => c.Decimal(precision: 18, scale: 2));
            AlterColumn("dbo.TB_RCPH", "CreditMemoRecpProcessed", c => c.Boolean(nullable: false));
            AlterColumn("dbo.TB_RCPH", "IntegrationCode", c => c.String(maxLength: 1));
            AlterColumn("dbo.TB_RCPH", "IntegrationErrorDesc", c => c.String(maxLength: 255));
            AlterColumn("dbo.TB_RCPH", "IntegrationErrorExists", c => c.Boolean(nullable: false));
            AlterColumn("dbo.TB_RCPH", "BravitixErrorCode", c => c.String(maxLength: 4));
            AlterColumn("dbo.TB_RCPH", "CreatedBy", c => c.String(maxLength: 128));
            AlterColumn("dbo.TB_RCPH", "CreatedTs", c => c.DateTime(nullable: false));
            AlterColumn("dbo.TB_RCPH", "UpdatedBy", c => c.String(maxLength: 128));
            AlterColumn("dbo.TB_RCPH", "UpdatedTs", c => c.DateTime(nullable: false));
            AlterColumn("dbo.TB_RCPH", "ProcessLogId", c => c.Long());
            AlterColumn("dbo.TB_RCPH", "ContractType", c => c.String(maxLength: 1));
            AlterColumn("dbo.TB_RCPH", "CARRY_OVER", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AlterColumn("dbo.TB_RCPH", "CARRY_OVER_CREDIT", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AlterColumn("dbo.TB_RCPH", "CARRY_OVER_SETTLEMENT", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AlterColumn("dbo.TB_RCPH", "OpenYear", c => c.String(maxLength: 38));
            AlterColumn("dbo.TB_RCPH", "OpenMonth", c => c.String(maxLength: 38));
            AlterColumn("dbo.TB_RCPH", "RCP_DATE", c => c.DateTime(nullable: false));
            AlterColumn("dbo.TB_RCPH", "VAT_AMT", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AlterColumn("dbo.TB_RCPH", "TAX_AMT", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AlterColumn("dbo.TB_RCPH", "BatchNumber", c => c.String(maxLength: 15));
            AlterColumn("dbo.TB_RCPH", "TaxRetained", c => c.String(maxLength: 6));
            AlterColumn("dbo.TB_RCPH", "Currency_Code", c => c.String(maxLength: 15));
            AlterColumn("dbo.TB_RCPH", "VatTaxCode", c => c.String(maxLength: 2));
            AlterColumn("dbo.TB_RCPH", "TaxCode", c => c.String(maxLength: 2));
            AlterColumn("dbo.TB_RCPH", "CurrencyExchRateT", c => c.Decimal(precision: 18, scale: 2));
            AlterColumn("dbo.TB_RCPH", "DEPOSIT_DATE", c => c.DateTime(nullable: false));
            AlterColumn("dbo.TB_RCPH", "CONV_DEPOSIT_AMT", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AlterColumn("dbo.TB_RCPH", "TOTAL_DEPOSIT_AMT", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AlterColumn("dbo.TB_RCPH", "Currency_Exchange_Rate", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AlterColumn("dbo.TB_RCPH", "REMOTE_CO_ID", c => c.String(nullable: false, maxLength: 1));
            AlterColumn("dbo.TB_RCPH", "REMOTE_RCP_CODE", c => c.String(nullable: false, maxLength: 1));
            AlterColumn("dbo.TB_RCPH", "REMOTE_BATCH_ID", c => c.String(nullable: false, maxLength: 1));
            AlterColumn("dbo.TB_RCPH", "REMOTE_RECPT_NUM", c => c.String(nullable: false, maxLength: 1));
            AlterColumn("dbo.TB_RCPH", "REMOTE_DESCR", c => c.String(nullable: false, maxLength: 1));
            AlterColumn("dbo.TB_RCPH", "ConvertCurrency", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AlterColumn("dbo.TB_RCPH", "ConvertUseTBExchRate", c => c.String(maxLength: 1));
            AlterColumn("dbo.TB_RCPH", "OverrideBank", c => c.Boolean(nullable: false));
        }
        
        public override void Down()
        {
        }
    }
}
