/*
 * Creates and removes the table that holds standard cost code records as an Entity Framework 6
 * code-first migration. Entity Framework runs Up when applying the migration and Down when
 * reverting it. The migration is identified through the Id and Target metadata declared in the
 * other half of this partial class.
 */
namespace PriviNia.Partners.Sage300Cre.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddStandardCostCode : DbMigration
    {
        /// <summary>
        /// Called when the migration is applied. It issues a single CreateTable call that defines
        /// every column's type and nullability.
        /// </summary>
        public override void Up()
        {
            // Most columns are nullable strings with no length limit. UomPurchase,
            // PoExpensesApplied, UserDefinedNumeric1, UserDefinedDate2, UserDefinedDate3 and
            // IsActive are non-nullable, so every insert must supply them. UserDefinedDate1,
            // UserDefinedTime1 and UserDefinedBoolean1 may be null. The primary key is
            // ServiceDbId, not the identity Id column, so ServiceDbId is limited to 128 characters
            // and cannot be null.
            CreateTable(
                "dbo.JcmMasterStandardCostCodeTms",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        SourceDbKey = c.String(),
                        TenantId = c.String(),
                        ModelType = c.Int(nullable: false),
                        SourceSystemId = c.String(),
                        CompanyId = c.String(),
                        SourceUid = c.String(),
                        ModifiedById = c.String(),
                        Code = c.String(),
                        Description = c.String(),
                        UomCode = c.String(),
                        UomPurchase = c.Int(nullable: false),
                        PoExpensesApplied = c.Int(nullable: false),
                        SourceDbUnspscKey = c.String(),
                        DefaultSubcontractAccountAlias = c.String(),
                        DefaultSubcontractedAccountAlias = c.String(),
                        TaxAuthorityAlias = c.String(),
                        ExpenseAccountAlias = c.String(),
                        StockLocationAlias = c.String(),
                        CurrencyAlias = c.String(),
                        InStockReceiptAccountAlias = c.String(),
                        InStockCreditsAccountAlias = c.String(),
                        CstOverShortAccountAlias = c.String(),
                        PurchaseAccountAlias = c.String(),
                        ExportLicense = c.String(),
                        AccidentalDamageRate = c.String(),
                        BulkCommodity = c.String(),
                        EnableLineDiscounts = c.String(),
                        AlternateUom = c.String(),
                        IsActiveGroup = c.String(),
                        UserDefinedText1 = c.String(),
                        UserDefinedText2 = c.String(),
                        UserDefinedText3 = c.String(),
                        UserDefinedText4 = c.String(),
                        UserDefinedText5 = c.String(),
                        UserDefinedText6 = c.String(),
                        UserDefinedText7 = c.String(),
                        UserDefinedText8 = c.String(),
                        UserDefinedText9 = c.String(),
                        UserDefinedDate1 = c.DateTime(),
                        UserDefinedTime1 = c.Time(precision: 7),
                        UserDefinedNumeric1 = c.Int(nullable: false),
                        UserDefinedDate2 = c.DateTime(nullable: false),
                        UserDefinedDate3 = c.DateTime(nullable: false),
                        UserDefinedBoolean1 = c.Int(),
                        ServiceDbId = c.String(maxLength: 128),
                        IsActive = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ServiceDbId);
            
        }
        
        /// <summary>
        /// Called when the migration is reverted, and undoes Up.
        /// </summary>
        public override void Down()
        {
            // Dropping the table also discards every row stored in it.
            DropTable("dbo.JcmMasterStandardCostCodeTms");
        }
    }
}
