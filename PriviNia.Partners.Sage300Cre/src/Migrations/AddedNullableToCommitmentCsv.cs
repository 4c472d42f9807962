namespace PriviNia.Partners.Sage300Cre.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class AddedNullableToCommitmentCsv : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddedNullableToCommitmentCsv));

        public override void Up()
        {
            AlterColumn("dbo.CommitmentCsvs", "ItemNumber", c => c.Decimal(precision: 18, scale: 2));
            AlterColumn("dbo.CommitmentCsvs", "RetainagePercent", c => c.Decimal(precision: 18, scale: 2));
            AlterColumn("dbo.CommitmentCsvs", "Tax", c => c.Decimal(precision: 18, scale: 2));
            AlterColumn("dbo.CommitmentCsvs", "Units", c => c.Decimal(precision: 18, scale: 2));
            AlterColumn("dbo.CommitmentCsvs", "UnitCost", c => c.Decimal(precision: 18, scale: 2));
            AlterColumn("dbo.CommitmentCsvs", "Amount", c => c.Decimal(precision: 18, scale: 2));
            AlterColumn("dbo.CommitmentCsvs", "BoughtOut", c => c.Boolean());
            AlterColumn("dbo.CommitmentCsvs", "WorkersCompRequired", c => c.Boolean());
            AlterColumn("dbo.CommitmentCsvs", "WorkersCompLimit", c => c.Decimal(precision: 18, scale: 2));
            AlterColumn("dbo.CommitmentCsvs", "WorkersCompReceived", c => c.Boolean());
            AlterColumn("dbo.CommitmentCsvs", "WorkersCompOverride", c => c.Boolean());
            AlterColumn("dbo.CommitmentCsvs", "AutomobileRequired", c => c.Boolean());
            AlterColumn("dbo.CommitmentCsvs", "AutomobileLimit", c => c.Decimal(precision: 18, scale: 2));
            AlterColumn("dbo.CommitmentCsvs", "AutomobileReceived", c => c.Boolean());
            AlterColumn("dbo.CommitmentCsvs", "AutomobileOverride", c => c.Boolean());
            AlterColumn("dbo.CommitmentCsvs", "GenLiabilityRequired", c => c.Boolean());
            AlterColumn("dbo.CommitmentCsvs", "GeneralLiabilityLimit", c => c.Decimal(precision: 18, scale: 2));
            AlterColumn("dbo.CommitmentCsvs", "GenLiabilityReceived", c => c.Boolean());
            AlterColumn("dbo.CommitmentCsvs", "GenLiabilityOverride", c => c.Boolean());
            AlterColumn("dbo.CommitmentCsvs", "UmbrellaRequired", c => c.Boolean());
            AlterColumn("dbo.CommitmentCsvs", "UmbrellaLimit", c => c.Decimal(precision: 18, scale: 2));
            AlterColumn("dbo.CommitmentCsvs", "UmbrellaReceived", c => c.Boolean());
            AlterColumn("dbo.CommitmentCsvs", "UmbrellaOverride", c => c.Boolean());
            AlterColumn("dbo.CommitmentCsvs", "Custom1Required", c => c.Boolean());
            AlterColumn("dbo.CommitmentCsvs", "Custom1Limit", c => c.Decimal(precision: 18, scale: 2));
            AlterColumn("dbo.CommitmentCsvs", "Custom1Received", c => c.Boolean());
            AlterColumn("dbo.CommitmentCsvs", "Custom1Override", c => c.Boolean());
            AlterColumn("dbo.CommitmentCsvs", "Custom2Required", c => c.Boolean());
            AlterColumn("dbo.CommitmentCsvs", "Custom2Limit", c => c.Decimal(precision: 18, scale: 2));
            AlterColumn("dbo.CommitmentCsvs", "Custom2Received", c => c.Boolean());
            AlterColumn("dbo.CommitmentCsvs", "Custom2Override", c => c.Boolean());
            AlterColumn("dbo.CommitmentCsvs", "ContractIssued", c => c.Boolean());
            AlterColumn("dbo.CommitmentCsvs", "SignedContractReceived", c => c.Boolean());
            AlterColumn("dbo.CommitmentCsvs", "InsCertificateReceived", c => c.Boolean());
            AlterColumn("dbo.CommitmentCsvs", "SafetyReviewed", c => c.Boolean());
            AlterColumn("dbo.CommitmentCsvs", "Pmapproval", c => c.Boolean());
            AlterColumn("dbo.CommitmentCsvs", "FullyExecuted", c => c.Boolean());
        }
        
        public override void Down()
        {
            AlterColumn("dbo.CommitmentCsvs", "FullyExecuted", c => c.Boolean(nullable: false));
            AlterColumn("dbo.CommitmentCsvs", "Pmapproval", c => c.Boolean(nullable: false));
            AlterColumn("dbo.CommitmentCsvs", "SafetyReviewed", c => c.Boolean(nullable: false));
            AlterColumn("dbo.CommitmentCsvs", "InsCertificateReceived", c => c.Boolean(nullable: false));
            AlterColumn("dbo.CommitmentCsvs", "SignedContractReceived", c => c.Boolean(nullable: false));
            AlterColumn("dbo.CommitmentCsvs", "ContractIssued", c => c.Boolean(nullable: false));
            AlterColumn("dbo.CommitmentCsvs", "Custom2Override", c => c.Boolean(nullable: false));
            AlterColumn("dbo.CommitmentCsvs", "Custom2Received", c => c.Boolean(nullable: false));
            AlterColumn("dbo.CommitmentCsvs", "Custom2Limit", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AlterColumn("dbo.CommitmentCsvs", "Custom2Required", c => c.Boolean(nullable: false));
            AlterColumn("dbo.CommitmentCsvs", "Custom1Override", c => c.Boolean(nullable: false));
            AlterColumn("dbo.CommitmentCsvs", "Custom1Received", c => c.Boolean(nullable: false));
            AlterColumn("dbo.CommitmentCsvs", "Custom1Limit", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AlterColumn("dbo.CommitmentCsvs", "Custom1Required", c => c.Boolean(nullable: false));
            AlterColumn("dbo.CommitmentCsvs", "UmbrellaOverride", c => c.Boolean(nullable: false));
            AlterColumn("dbo.CommitmentCsvs", "UmbrellaReceived", c => c.Boolean(nullable: false));
            AlterColumn("dbo.CommitmentCsvs", "UmbrellaLimit", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AlterColumn("dbo.CommitmentCsvs", "UmbrellaRequired", c => c.Boolean(nullable: false));
            AlterColumn("dbo.CommitmentCsvs", "GenLiabilityOverride", c => c.Boolean(nullable: false));
            AlterColumn("dbo.CommitmentCsvs", "GenLiabilityReceived", c => c.Boolean(nullable: false));
            AlterColumn("dbo.CommitmentCsvs", "GeneralLiabilityLimit", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AlterColumn("dbo.CommitmentCsvs", "GenLiabilityRequired", c => c.Boolean(nullable: false));
            AlterColumn("dbo.CommitmentCsvs", "AutomobileOverride", c => c.Boolean(nullable: false));
            AlterColumn("dbo.CommitmentCsvs", "AutomobileReceived", c => c.Boolean(nullable: false));
            AlterColumn("dbo.CommitmentCsvs", "AutomobileLimit", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AlterColumn("dbo.CommitmentCsvs", "AutomobileRequired", c => c.Boolean(nullable: false));
            AlterColumn("dbo.CommitmentCsvs", "WorkersCompOverride", c => c.Boolean(nullable: false));
            AlterColumn("dbo.CommitmentCsvs", "WorkersCompReceived", c => c.Boolean(nullable: false));
            AlterColumn("dbo.CommitmentCsvs", "WorkersCompLimit", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AlterColumn("dbo.CommitmentCsvs", "WorkersCompRequired", c => c.Boolean(nullable: false));
            AlterColumn("dbo.CommitmentCsvs", "BoughtOut", c => c.Boolean(nullable: false));
            AlterColumn("dbo.CommitmentCsvs", "Amount", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AlterColumn("dbo.CommitmentCsvs", "UnitCost", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AlterColumn("dbo.CommitmentCsvs", "Units", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AlterColumn("dbo.CommitmentCsvs", "Tax", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AlterColumn("dbo.CommitmentCsvs", "RetainagePercent", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AlterColumn("dbo.CommitmentCsvs", "ItemNumber", c => c.Decimal(nullable: false, precision: 18, scale: 2));
        }

        string IMigrationMetadata.Id
        {
            get { return "201707262205065_AddedNullableToCommitmentCsv"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
