/*
 * Reshapes the dbo.ContractItems table in an Entity Framework 6 migration. Up adds twenty new
 * columns and links items to dbo.MasterContracts through a new foreign key. It then drops three
 * old string columns and sets seven amount columns to decimal(18,5). Down runs when migrating back
 * below this step: it re-adds the three dropped columns, then removes the key, its index and the
 * twenty added columns in the reverse of the order Up added them. Both methods only record
 * operations, which the framework turns into SQL and runs.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class RefactoringContract : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.ContractItems", "ContractCode", c => c.String());
            AddColumn("dbo.ContractItems", "ItemNumber", c => c.String());
            AddColumn("dbo.ContractItems", "CleanItemNumber", c => c.String());
            // Precision 18 with scale 5 keeps five decimal places and at most 13 digits before the
            // point, so 1234567890123.12345 fits but 12345678901234 does not.
            AddColumn("dbo.ContractItems", "CurrentRetainageAmount", c => c.Decimal(nullable: false, precision: 18, scale: 5));
            AddColumn("dbo.ContractItems", "BillCurrentAmount", c => c.Decimal(nullable: false, precision: 18, scale: 5));
            AddColumn("dbo.ContractItems", "RetainagePercentage", c => c.Decimal(nullable: false, precision: 18, scale: 5));
            AddColumn("dbo.ContractItems", "MarkUpRate", c => c.Decimal(nullable: false, precision: 18, scale: 5));
            AddColumn("dbo.ContractItems", "UniqueAttchId", c => c.String());
            // StartMonth and Company are non-nullable, so rows already in the table must receive a
            // value for them when these columns are added.
            AddColumn("dbo.ContractItems", "StartMonth", c => c.DateTime(nullable: false));
            AddColumn("dbo.ContractItems", "TaxCode", c => c.String());
            AddColumn("dbo.ContractItems", "TaxGroup", c => c.Int());
            AddColumn("dbo.ContractItems", "UnitOfMeasure", c => c.String());
            AddColumn("dbo.ContractItems", "Notes", c => c.String());
            AddColumn("dbo.ContractItems", "BillType", c => c.String());
            AddColumn("dbo.ContractItems", "BillGroup", c => c.String());
            AddColumn("dbo.ContractItems", "StandardItemRegion", c => c.String());
            AddColumn("dbo.ContractItems", "StandardItemCode", c => c.String());
            // MasterContractSdbId is a nullable int, so an item may have no master contract;
            // MasterContractKeyId gets no index or foreign key here.
            AddColumn("dbo.ContractItems", "MasterContractSdbId", c => c.Int());
            AddColumn("dbo.ContractItems", "MasterContractKeyId", c => c.Int());
            AddColumn("dbo.ContractItems", "Company", c => c.Int(nullable: false));
            // The index on the referencing column is created before the key. AddForeignKey points
            // at ServiceDbId, so dbo.MasterContracts must already have that column as an int key
            // for the constraint to be created.
            CreateIndex("dbo.ContractItems", "MasterContractSdbId");
            AddForeignKey("dbo.ContractItems", "MasterContractSdbId", "dbo.MasterContracts", "ServiceDbId");
            // Dropping these columns removes the values they hold; nothing in Up copies them into
            // ContractCode, ItemNumber or CleanItemNumber first.
            DropColumn("dbo.ContractItems", "Contract");
            DropColumn("dbo.ContractItems", "Item");
            DropColumn("dbo.ContractItems", "CleanItem");
            
           // AlterColumn restates the whole column definition, so each amount column ends up as
           // non-nullable decimal(18,5), whatever its earlier type or nullability.
           AlterColumn("dbo.ContractItems", "ContractAmt", c => c.Decimal(nullable: false, precision: 18, scale: 5));
           AlterColumn("dbo.ContractItems", "ContractUnits", c => c.Decimal(nullable: false, precision: 18, scale: 5));
           AlterColumn("dbo.ContractItems", "OrigContractAmt", c => c.Decimal(nullable: false, precision: 18, scale: 5));
           AlterColumn("dbo.ContractItems", "OrigContractUnits", c => c.Decimal(nullable: false, precision: 18, scale: 5));
           AlterColumn("dbo.ContractItems", "OrigUnitPrice", c => c.Decimal(nullable: false, precision: 18, scale: 5));
           AlterColumn("dbo.ContractItems", "UnitPrice", c => c.Decimal(nullable: false, precision: 18, scale: 5));
           AlterColumn("dbo.ContractItems", "BilledAmt", c => c.Decimal(nullable: false, precision: 18, scale: 5));
        }
        
        public override void Down()
        {
            // The re-added columns are nullable strings, so existing rows get null in them.
            AddColumn("dbo.ContractItems", "CleanItem", c => c.String());
            AddColumn("dbo.ContractItems", "Item", c => c.String());
            AddColumn("dbo.ContractItems", "Contract", c => c.String());
            // The foreign key is dropped first and then its index, because SQL Server refuses to
            // drop a column that a constraint or index still uses. With any other order, dropping
            // MasterContractSdbId would fail.
            DropForeignKey("dbo.ContractItems", "MasterContractSdbId", "dbo.MasterContracts");
            DropIndex("dbo.ContractItems", new[] { "MasterContractSdbId" });
            DropColumn("dbo.ContractItems", "Company");
            DropColumn("dbo.ContractItems", "MasterContractKeyId");
            DropColumn("dbo.ContractItems", "MasterContractSdbId");
            DropColumn("dbo.ContractItems", "StandardItemCode");
            DropColumn("dbo.ContractItems", "StandardItemRegion");
            DropColumn("dbo.ContractItems", "BillGroup");
            DropColumn("dbo.ContractItems", "BillType");
            DropColumn("dbo.ContractItems", "Notes");
            DropColumn("dbo.ContractItems", "UnitOfMeasure");
            DropColumn("dbo.ContractItems", "TaxGroup");
            DropColumn("dbo.ContractItems", "TaxCode");
            DropColumn("dbo.ContractItems", "StartMonth");
            DropColumn("dbo.ContractItems", "UniqueAttchId");
            DropColumn("dbo.ContractItems", "MarkUpRate");
            DropColumn("dbo.ContractItems", "RetainagePercentage");
            DropColumn("dbo.ContractItems", "BillCurrentAmount");
            DropColumn("dbo.ContractItems", "CurrentRetainageAmount");
            DropColumn("dbo.ContractItems", "CleanItemNumber");
            DropColumn("dbo.ContractItems", "ItemNumber");
            DropColumn("dbo.ContractItems", "ContractCode");
        }
    }
}
