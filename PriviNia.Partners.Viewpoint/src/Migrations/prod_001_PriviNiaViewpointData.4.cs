namespace PriviNia.Partners.Viewpoint.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Core.Metadata.Edm;
    using System.Data.Entity.Migrations;
    using System.Data.SqlClient;
    using System.Data.Entity.Migrations.Builders;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Data.Entity.Migrations.Utilities;
    
    public sealed partial class prod_001_PriviNiaViewpointData : DbMigration, IMigrationMetadata
    {
        /// <summary>
        /// Creates the CLJCOMPANY and CLJBATCH tables, statistics on CLJCOMPANY, and the
        /// vpspBatchIDNoCheck procedure in the Viewpoint schema.
        /// </summary>
        public override void Up()
        {
            // Company is a single fixed non-unicode character, and the unique index CLJCompany_PK
            // allows only one row per value. A second insert with the same Company value fails.
            CreateTable(
                "Viewpoint.CLJCOMPANY",
                c => new
                    {
                        KeyID = c.Int(nullable: false, identity: true),
                        Company = c.String(nullable: false, maxLength: 1, fixedLength: true, unicode: false),
                        Number = c.Int(),
                        Name = c.String(),
                        ActiveYN = c.String(nullable: false, maxLength: 1, fixedLength: true, unicode: false),
                        MinBillAmt = c.Decimal(nullable: false, precision: 18, scale: 2),
                        SortName = c.Boolean(nullable: false),
                        PosPriceOvrdFlag = c.Decimal(nullable: false, precision: 18, scale: 2),
                        PosPriceOvrdLevelReqd = c.Decimal(nullable: false, precision: 18, scale: 2),
                        PosLockPriceQty = c.Boolean(nullable: false),
                        PosAllowPriceOvrdFlag = c.Boolean(nullable: false),
                        FedTaxId = c.String(),
                        EeoCatCode = c.Int(nullable: false),
                        CertForm = c.String(),
                        FinChargeAmt = c.String(),
                        Address = c.String(),
                        Address2 = c.String(),
                        City = c.String(),
                        State = c.String(),
                        Zip = c.String(),
                        Country = c.String(),
                        Phone = c.String(),
                        ExportBillsPath = c.String(),
                        ExportAPRecPath = c.String(),
                        ExportJCRevPath = c.String(),
                        ExportPOPath = c.String(),
                        ExportMSUsagePath = c.String(),
                        OverheadCalcMethod = c.String(),
                        MatlOvhdHours = c.String(),
                        LockJCTrans = c.String(),
                        LockMSTrans = c.String(),
                        ARBillFlag = c.String(),
                        POAddnDept = c.String(),
                        EMSFSBillFlag = c.String(),
                        ExportGLPath = c.String(),
                        ActiveRO = c.Boolean(nullable: false),
                        RequireLaborCostCat = c.Boolean(nullable: false),
                        SyncStatus = c.Int(nullable: false),
                        OldCloseArDate = c.DateTime(),
                        LastProcessDate = c.DateTime(),
                        SourceRowID = c.Long(nullable: false),
                        CompanyXRefCode = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.KeyID)
                .Index(t => t.Company, unique: true, name: "CLJCompany_PK");
            
            // No PrimaryKey call is made here, so KeyID is an identity column but not a key, and
            // rows are not unique by any column.
            CreateTable(
                "Viewpoint.CLJBATCH",
                c => new
                    {
                        KeyID = c.Int(nullable: false, identity: true),
                        Co = c.Int(nullable: false),
                        Source = c.String(),
                        TableName = c.String(),
                        BatchId = c.Int(),
                        InUse = c.Boolean(nullable: false),
                        Status = c.String(maxLength: 1, fixedLength: true, unicode: false),
                        CreatedBy = c.String(),
                        Seq = c.Int(nullable: false),
                        DateCreated = c.DateTime(),
                        DateClosed = c.DateTime(),
                        SourceRowID = c.Long(nullable: false),
                        SyncStatus = c.Int(nullable: false),
                    });
            
            // These are multi-column statistics for the query optimiser and add no constraint.
            // They must run after CLJCOMPANY is created. Rerunning fails because the names already
            // exist.
            Sql("CREATE STATISTICS [_dta_stat_1895599142_2_1] ON [Viewpoint].[CLJCOMPANY]([Name], [Company])");
            Sql("CREATE STATISTICS [_dta_stat_1895599142_3_1] ON [Viewpoint].[CLJCOMPANY]([Number], [Company])");
            Sql("CREATE STATISTICS [_dta_stat_1895599142_2_3_1] ON [Viewpoint].[CLJCOMPANY]([Name], [Number], [Company])");
            
            // CREATE PROCEDURE has to be alone in its batch, which this separate Sql call
            // provides. The bCompany, bMonth, bSource and bBatchID types and the HQBC table must
            // already exist. A row is inserted only when no HQBC row matches Co, Mth, Source and
            // BatchId, and @kpid is set only then. When the batch already exists, @kpid stays NULL
            // and the final select returns no rows.
            Sql(@"Create procedure [Viewpoint].[vpspBatchIDNoCheck] 
(@Co bCompany, @Mth bMonth, @Source bSource, @BatchID bBatchID)
  
as
set nocount on  
  
declare @kpid int
 
 
 if not exists (select * from HQBC where Co = @Co and Mth = @Mth and Source = @Source and BatchId = @BatchID)
      begin
   insert HQBC (Co, Mth, Source, BatchId, BatchCreator, BatchStatus, InUseBy, InUseMth) 
      values (@Co, @Mth, @Source, @BatchID, suser_name(),1, null, null)
    
 set @kpid  = (select @@identity)
    
 end
 
select * from HQBC where KeyID = @kpid
 
return");
        }
    }
}
