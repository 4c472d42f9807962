/*
 * Defines the schema step that creates two tables, dbo.VpFs and dbo.VpFsInstallments, when this
 * migration is applied. Each table has an auto-increment integer Id as its only key, and the two
 * share many column names (Month, FsNumber, deposit amounts, UserId, UploadId, upload dates,
 * VPStatus). The tables have no foreign keys between them, so neither table's creation depends on
 * the other. Columns with the same name do not always share a type or nullability across the two
 * tables, so code that copies or joins rows between them must convert values column by column.
 */
namespace PriviNia.Partners.Viewpoint.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class prod_001_PriviNiaViewpointData : DbMigration
    {
        /// <summary>
        /// DbMigration records each CreateTable call as an operation and runs them in call order
        /// when the migration is applied. Columns marked nullable: false have no default value
        /// here, so every insert must supply them, or it fails at the database.
        /// </summary>
        public override void Up()
        {
            // On SQL Server, precision 18 and scale 2 allow at most 16 digits before the point and
            // 2 after, so 1234.567 is stored as 1234.57. The fixed-length, non-unicode, length-1
            // columns become char(1), holding exactly one single-byte character, and a shorter
            // value is space-padded. A c.String() with no length limit becomes nvarchar(max).
            // UserId, UploadId and N807ModDivReturn are required, while InstNumber, VPStatus,
            // Status and both dates may be null.
            CreateTable(
                "dbo.VpFs",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Month = c.String(),
                        FsNumber = c.String(),
                        InstNumber = c.Int(),
                        M1Deposit = c.Decimal(nullable: false, precision: 18, scale: 2),
                        M1DepRateOfReturn = c.String(nullable: false, maxLength: 1, fixedLength: true, unicode: false),
                        M2Deposit = c.Decimal(nullable: false, precision: 18, scale: 2),
                        M3Deposit = c.Decimal(nullable: false, precision: 18, scale: 2),
                        M3DepRateOfReturn = c.String(),
                        M1Div = c.Boolean(nullable: false),
                        M10Div = c.Boolean(nullable: false),
                        M10Int = c.Boolean(nullable: false),
                        M11Div = c.Boolean(nullable: false),
                        EE_EarningsHe = c.Decimal(nullable: false, precision: 18, scale: 2),
                        EE_EarningsOasdi = c.Decimal(nullable: false, precision: 18, scale: 2),
                        ER_EarningsHe = c.Decimal(nullable: false, precision: 18, scale: 2),
                        M1Dtype = c.String(nullable: false, maxLength: 1, fixedLength: true, unicode: false),
                        M11Comp = c.String(nullable: false, maxLength: 1, fixedLength: true, unicode: false),
                        M11AccCode = c.String(nullable: false, maxLength: 1, fixedLength: true, unicode: false),
                        ER_EarningsOasdi = c.Decimal(nullable: false, precision: 18, scale: 2),
                        EarningsHeRateOfReturn = c.Decimal(nullable: false, precision: 18, scale: 2),
                        EarningsOasdiRateOfReturn = c.Decimal(nullable: false, precision: 18, scale: 2),
                        EI_EarningsHe = c.Decimal(nullable: false, precision: 18, scale: 2),
                        EI_EarningsOasdi = c.Decimal(nullable: false, precision: 18, scale: 2),
                        NetContribs = c.Decimal(nullable: false, precision: 18, scale: 2),
                        NetEarnings = c.Decimal(nullable: false, precision: 18, scale: 2),
                        LifeTimeInstallmentBalance = c.Decimal(nullable: false, precision: 18, scale: 2),
                        CashDividendIncome = c.Decimal(nullable: false, precision: 18, scale: 2),
                        SecBeginningBalance = c.Decimal(nullable: false, precision: 18, scale: 2),
                        SecEndingBalance = c.Decimal(nullable: false, precision: 18, scale: 2),
                        AccountName = c.String(),
                        UserId = c.Int(nullable: false),
                        UploadDate = c.DateTime(),
                        DateOfInformation = c.DateTime(),
                        UploadId = c.Long(nullable: false),
                        N807ModDivReturn = c.Int(nullable: false),
                        VPStatus = c.Int(),
                        Status = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
            // Compared with dbo.VpFs, this table stores InstNumber and M1Div as free text rather
            // than int and bit. M3DepRateOfReturn here is a required char(1) rather than an
            // optional unlimited string. TotalAccountingPrincipal is the only nullable decimal in
            // either table. The table has no Status column, only VPStatus. The Id values of the
            // two tables are generated independently, so equal Ids do not link rows.
            CreateTable(
                "dbo.VpFsInstallments",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Month = c.String(),
                        FsNumber = c.String(),
                        InstNumber = c.String(),
                        M1Dtype = c.String(nullable: false, maxLength: 1, fixedLength: true, unicode: false),
                        M10Div = c.Boolean(nullable: false),
                        M10Int = c.Boolean(nullable: false),
                        M11Div = c.Boolean(nullable: false),
                        M1Div = c.String(),
                        M1Deposit = c.Decimal(nullable: false, precision: 18, scale: 2),
                        M1DepRateOfReturn = c.String(nullable: false, maxLength: 1, fixedLength: true, unicode: false),
                        M3Deposit = c.Decimal(nullable: false, precision: 18, scale: 2),
                        M3DepRateOfReturn = c.String(nullable: false, maxLength: 1, fixedLength: true, unicode: false),
                        TotalAccountingPrincipal = c.Decimal(precision: 18, scale: 2),
                        FSTotContrib = c.String(),
                        LastFSEDeposits = c.String(),
                        M10No = c.String(),
                        M11Comp = c.String(nullable: false, maxLength: 1, fixedLength: true, unicode: false),
                        NetContribs = c.Decimal(nullable: false, precision: 18, scale: 2),
                        NetMoney = c.String(),
                        CurYearForHistoricalData = c.Int(),
                        ProductName = c.String(),
                        PreTaxPayPeriodsNumberOfPayPeriodsInYear = c.Int(),
                        SSN = c.String(),
                        Shares = c.String(),
                        AccountName = c.String(),
                        UserId = c.Int(nullable: false),
                        UploadDate = c.DateTime(),
                        DateOfInformation = c.DateTime(),
                        UploadId = c.Long(nullable: false),
                        N807ModDivReturn = c.Int(nullable: false),
                        VPStatus = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
        }
    }
}
