/*
 * An Entity Framework 6 code-first migration that reshapes the dbo.CommitmentCsvs table. Up adds a
 * set of commitment, insurance-coverage and approval-checklist columns, then drops ten older
 * columns. Down reverses both steps in mirrored order. The partial class is joined by the
 * IMigrationMetadata half, which supplies the migration Id and reads the Target model snapshot
 * from the class's resources. The migrations runner calls Up when moving the database forward past
 * this Id, and Down when rolling back below it.
 */
namespace PriviNia.Partners.Sage300Cre.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class UpdatedCommitmentCsv : DbMigration
    {
        /// <summary>
        /// All new columns are added before any old column is dropped. Nothing copies values from
        /// the dropped columns (JobId, ExtraId and the rest) into the new ones such as Job or
        /// Extra. Existing data in the dropped columns is therefore discarded when Up runs.
        /// </summary>
        public override void Up()
        {
            // String columns get no nullable argument, so they are created as nullable. Rows
            // already in the table get NULL here.
            AddColumn("dbo.CommitmentCsvs", "CommitmentId", c => c.String());
            // A non-nullable decimal(18,2) holds up to 16 integer digits and two fractional
            // digits. For example, SQL Server stores 12.345 as 12.35. Because the column is NOT
            // NULL and has no explicit default, the EF6 SQL Server generator gives existing rows
            // the CLR default (0) so the add succeeds on a non-empty table.
            AddColumn("dbo.CommitmentCsvs", "ItemNumber", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AddColumn("dbo.CommitmentCsvs", "RetainagePercent", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            // DateTime columns without nullable: false are nullable, so existing rows start with
            // NULL rather than a placeholder date.
            AddColumn("dbo.CommitmentCsvs", "DeliveryDate", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "ScopeOfWork", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "Job", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "Extra", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "TaxGroup", c => c.String());
            // Tax uses the same NOT NULL decimal(18,2) shape as ItemNumber and RetainagePercent.
            // Existing rows therefore read 0 after the migration.
            AddColumn("dbo.CommitmentCsvs", "Tax", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AddColumn("dbo.CommitmentCsvs", "UnitDescription", c => c.String());
            // A non-nullable bit column. Existing rows receive false from the generated default.
            AddColumn("dbo.CommitmentCsvs", "BoughtOut", c => c.Boolean(nullable: false));
            // CommitmentType is a non-nullable int, so existing rows get 0 after Up.
            AddColumn("dbo.CommitmentCsvs", "CommitmentType", c => c.Int(nullable: false));
            AddColumn("dbo.CommitmentCsvs", "Vendor", c => c.String());
            // Each coverage block (WorkersComp, Automobile, GenLiability, Umbrella, Custom1,
            // Custom2) adds the same ten-column shape. The fields are a required flag, company,
            // policy, effective date, expiration date, a NOT NULL decimal limit, a received flag,
            // a received date, received-by and an override flag. Names are not uniform across
            // blocks, for example WorkersCompRecDate against AutomobileReceivedDate. These names
            // must match the mapped entity properties exactly, so change one only together with
            // the property.
            AddColumn("dbo.CommitmentCsvs", "WorkersCompRequired", c => c.Boolean(nullable: false));
            AddColumn("dbo.CommitmentCsvs", "WorkersCompCompany", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "WorkersCompPolicy", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "WorkersCompEffDate", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "WorkersCompExpDate", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "WorkersCompLimit", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AddColumn("dbo.CommitmentCsvs", "WorkersCompReceived", c => c.Boolean(nullable: false));
            AddColumn("dbo.CommitmentCsvs", "WorkersCompRecDate", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "WorkersCompReceivedBy", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "WorkersCompOverride", c => c.Boolean(nullable: false));
            // The automobile block spells out EffectiveDate and ReceivedDate, unlike the
            // abbreviated EffDate/RecDate used just above. Keep each name as written.
            AddColumn("dbo.CommitmentCsvs", "AutomobileRequired", c => c.Boolean(nullable: false));
            AddColumn("dbo.CommitmentCsvs", "AutomobileCompany", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "AutomobilePolicy", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "AutomobileEffectiveDate", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "AutomobileExpDate", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "AutomobileLimit", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AddColumn("dbo.CommitmentCsvs", "AutomobileReceived", c => c.Boolean(nullable: false));
            AddColumn("dbo.CommitmentCsvs", "AutomobileReceivedDate", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "AutomobileReceivedBy", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "AutomobileOverride", c => c.Boolean(nullable: false));
            // This block mixes the GenLiability and GeneralLiability prefixes: Company, Policy and
            // Limit use the long form, and the rest use the short one. Down drops exactly these
            // spellings, so both methods must change together if any is renamed.
            AddColumn("dbo.CommitmentCsvs", "GenLiabilityRequired", c => c.Boolean(nullable: false));
            AddColumn("dbo.CommitmentCsvs", "GeneralLiabilityCompany", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "GeneralLiabilityPolicy", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "GenLiabilityEffDate", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "GenLiabilityExpDate", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "GeneralLiabilityLimit", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AddColumn("dbo.CommitmentCsvs", "GenLiabilityReceived", c => c.Boolean(nullable: false));
            AddColumn("dbo.CommitmentCsvs", "GenLiabilityRecDate", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "GenLiabilityReceivedBy", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "GenLiabilityOverride", c => c.Boolean(nullable: false));
            // The umbrella block adds the same ten columns. Its Limit is a NOT NULL decimal
            // defaulting to 0 on existing rows.
            AddColumn("dbo.CommitmentCsvs", "UmbrellaRequired", c => c.Boolean(nullable: false));
            AddColumn("dbo.CommitmentCsvs", "UmbrellaCompany", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "UmbrellaPolicy", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "UmbrellaEffectiveDate", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "UmbrellaExpirationDate", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "UmbrellaLimit", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AddColumn("dbo.CommitmentCsvs", "UmbrellaReceived", c => c.Boolean(nullable: false));
            AddColumn("dbo.CommitmentCsvs", "UmbrellaReceivedDate", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "UmbrellaReceivedBy", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "UmbrellaOverride", c => c.Boolean(nullable: false));
            // Custom1 and Custom2 repeat the coverage shape with identical types, differing only
            // in the numeric prefix.
            AddColumn("dbo.CommitmentCsvs", "Custom1Required", c => c.Boolean(nullable: false));
            AddColumn("dbo.CommitmentCsvs", "Custom1Company", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "Custom1Policy", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "Custom1EffectiveDate", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "Custom1ExpirationDate", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "Custom1Limit", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AddColumn("dbo.CommitmentCsvs", "Custom1Received", c => c.Boolean(nullable: false));
            AddColumn("dbo.CommitmentCsvs", "Custom1ReceivedDate", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "Custom1ReceivedBy", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "Custom1Override", c => c.Boolean(nullable: false));
            // Second generic coverage block, again ten columns with the same nullability as
            // Custom1.
            AddColumn("dbo.CommitmentCsvs", "Custom2Required", c => c.Boolean(nullable: false));
            AddColumn("dbo.CommitmentCsvs", "Custom2Company", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "Custom2Policy", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "Custom2EffectiveDate", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "Custom2ExpirationDate", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "Custom2Limit", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AddColumn("dbo.CommitmentCsvs", "Custom2Received", c => c.Boolean(nullable: false));
            AddColumn("dbo.CommitmentCsvs", "Custom2ReceivedDate", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "Custom2ReceivedBy", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "Custom2Override", c => c.Boolean(nullable: false));
            // The closing checklist pairs several NOT NULL bit flags with nullable DateTime
            // columns. Existing rows read as false with no date until updated.
            AddColumn("dbo.CommitmentCsvs", "ContractIssued", c => c.Boolean(nullable: false));
            AddColumn("dbo.CommitmentCsvs", "SignedContractReceived", c => c.Boolean(nullable: false));
            AddColumn("dbo.CommitmentCsvs", "InsCertificateDueDate", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "InsCertificateReceived", c => c.Boolean(nullable: false));
            AddColumn("dbo.CommitmentCsvs", "SafetyReviewed", c => c.Boolean(nullable: false));
            AddColumn("dbo.CommitmentCsvs", "SafetyReviewedDate", c => c.DateTime());
            // The column name is Pmapproval, with a lowercase a in approval. The same casing
            // appears in PmapprovalDate and in the matching drops in Down.
            AddColumn("dbo.CommitmentCsvs", "Pmapproval", c => c.Boolean(nullable: false));
            AddColumn("dbo.CommitmentCsvs", "PmapprovalDate", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "FullyExecuted", c => c.Boolean(nullable: false));
            AddColumn("dbo.CommitmentCsvs", "FullyExecutedDate", c => c.DateTime());
            // Drops run only after every add has succeeded. Once executed, values held in JobId,
            // ExtraId, TransactionType and the other removed columns cannot be restored by Down.
            DropColumn("dbo.CommitmentCsvs", "JobId");
            DropColumn("dbo.CommitmentCsvs", "ExtraId");
            // TransactionType is dropped here. Down recreates it as a NOT NULL int, not with its
            // former values.
            DropColumn("dbo.CommitmentCsvs", "TransactionType");
            DropColumn("dbo.CommitmentCsvs", "TransactionDate");
            DropColumn("dbo.CommitmentCsvs", "AccountingDate");
            DropColumn("dbo.CommitmentCsvs", "DebitAccount");
            DropColumn("dbo.CommitmentCsvs", "CreditAccount");
            DropColumn("dbo.CommitmentCsvs", "Reference1");
            DropColumn("dbo.CommitmentCsvs", "Reference2");
            // StandardItem is the last removal, leaving the table with only the columns this
            // migration added plus those untouched by it.
            DropColumn("dbo.CommitmentCsvs", "StandardItem");
        }
        
        /// <summary>
        /// Down first re-adds the ten columns Up dropped, in reverse order. It then drops every
        /// column Up added, in the reverse of Up's add order. The schema returns to its earlier
        /// shape, but the re-added columns come back empty, and anything stored in the dropped
        /// columns is lost.
        /// </summary>
        public override void Down()
        {
            // The restored columns are strings or nullable dates, so existing rows get NULL in
            // them.
            AddColumn("dbo.CommitmentCsvs", "StandardItem", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "Reference2", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "Reference1", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "CreditAccount", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "DebitAccount", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "AccountingDate", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "TransactionDate", c => c.DateTime());
            // TransactionType is restored as a non-nullable int, so the generated default fills
            // existing rows with 0.
            AddColumn("dbo.CommitmentCsvs", "TransactionType", c => c.Int(nullable: false));
            AddColumn("dbo.CommitmentCsvs", "ExtraId", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "JobId", c => c.String());
            // Drop order mirrors Up's add order in reverse. No index or key is placed on these
            // columns by this migration, so the order does not change the result.
            DropColumn("dbo.CommitmentCsvs", "FullyExecutedDate");
            DropColumn("dbo.CommitmentCsvs", "FullyExecuted");
            DropColumn("dbo.CommitmentCsvs", "PmapprovalDate");
            DropColumn("dbo.CommitmentCsvs", "Pmapproval");
            DropColumn("dbo.CommitmentCsvs", "SafetyReviewedDate");
            DropColumn("dbo.CommitmentCsvs", "SafetyReviewed");
            DropColumn("dbo.CommitmentCsvs", "InsCertificateReceived");
            DropColumn("dbo.CommitmentCsvs", "InsCertificateDueDate");
            DropColumn("dbo.CommitmentCsvs", "SignedContractReceived");
            DropColumn("dbo.CommitmentCsvs", "ContractIssued");
            // Both Custom blocks are removed column by column, Custom2 before Custom1, following
            // the reverse of their order in Up.
            DropColumn("dbo.CommitmentCsvs", "Custom2Override");
            DropColumn("dbo.CommitmentCsvs", "Custom2ReceivedBy");
            DropColumn("dbo.CommitmentCsvs", "Custom2ReceivedDate");
            DropColumn("dbo.CommitmentCsvs", "Custom2Received");
            DropColumn("dbo.CommitmentCsvs", "Custom2Limit");
            DropColumn("dbo.CommitmentCsvs", "Custom2ExpirationDate");
            DropColumn("dbo.CommitmentCsvs", "Custom2EffectiveDate");
            DropColumn("dbo.CommitmentCsvs", "Custom2Policy");
            DropColumn("dbo.CommitmentCsvs", "Custom2Company");
            DropColumn("dbo.CommitmentCsvs", "Custom2Required");
            DropColumn("dbo.CommitmentCsvs", "Custom1Override");
            DropColumn("dbo.CommitmentCsvs", "Custom1ReceivedBy");
            DropColumn("dbo.CommitmentCsvs", "Custom1ReceivedDate");
            DropColumn("dbo.CommitmentCsvs", "Custom1Received");
            DropColumn("dbo.CommitmentCsvs", "Custom1Limit");
            DropColumn("dbo.CommitmentCsvs", "Custom1ExpirationDate");
            DropColumn("dbo.CommitmentCsvs", "Custom1EffectiveDate");
            DropColumn("dbo.CommitmentCsvs", "Custom1Policy");
            DropColumn("dbo.CommitmentCsvs", "Custom1Company");
            DropColumn("dbo.CommitmentCsvs", "Custom1Required");
            DropColumn("dbo.CommitmentCsvs", "UmbrellaOverride");
            DropColumn("dbo.CommitmentCsvs", "UmbrellaReceivedBy");
            DropColumn("dbo.CommitmentCsvs", "UmbrellaReceivedDate");
            DropColumn("dbo.CommitmentCsvs", "UmbrellaReceived");
            DropColumn("dbo.CommitmentCsvs", "UmbrellaLimit");
            DropColumn("dbo.CommitmentCsvs", "UmbrellaExpirationDate");
            DropColumn("dbo.CommitmentCsvs", "UmbrellaEffectiveDate");
            DropColumn("dbo.CommitmentCsvs", "UmbrellaPolicy");
            DropColumn("dbo.CommitmentCsvs", "UmbrellaCompany");
            DropColumn("dbo.CommitmentCsvs", "UmbrellaRequired");
            // Drops here must use the mixed GenLiability and GeneralLiability spellings exactly as
            // Up created them, or the column lookup fails.
            DropColumn("dbo.CommitmentCsvs", "GenLiabilityOverride");
            DropColumn("dbo.CommitmentCsvs", "GenLiabilityReceivedBy");
            DropColumn("dbo.CommitmentCsvs", "GenLiabilityRecDate");
            DropColumn("dbo.CommitmentCsvs", "GenLiabilityReceived");
            DropColumn("dbo.CommitmentCsvs", "GeneralLiabilityLimit");
            DropColumn("dbo.CommitmentCsvs", "GenLiabilityExpDate");
            DropColumn("dbo.CommitmentCsvs", "GenLiabilityEffDate");
            DropColumn("dbo.CommitmentCsvs", "GeneralLiabilityPolicy");
            DropColumn("dbo.CommitmentCsvs", "GeneralLiabilityCompany");
            DropColumn("dbo.CommitmentCsvs", "GenLiabilityRequired");
            DropColumn("dbo.CommitmentCsvs", "AutomobileOverride");
            DropColumn("dbo.CommitmentCsvs", "AutomobileReceivedBy");
            DropColumn("dbo.CommitmentCsvs", "AutomobileReceivedDate");
            DropColumn("dbo.CommitmentCsvs", "AutomobileReceived");
            DropColumn("dbo.CommitmentCsvs", "AutomobileLimit");
            DropColumn("dbo.CommitmentCsvs", "AutomobileExpDate");
            DropColumn("dbo.CommitmentCsvs", "AutomobileEffectiveDate");
            DropColumn("dbo.CommitmentCsvs", "AutomobilePolicy");
            DropColumn("dbo.CommitmentCsvs", "AutomobileCompany");
            DropColumn("dbo.CommitmentCsvs", "AutomobileRequired");
            DropColumn("dbo.CommitmentCsvs", "WorkersCompOverride");
            DropColumn("dbo.CommitmentCsvs", "WorkersCompReceivedBy");
            DropColumn("dbo.CommitmentCsvs", "WorkersCompRecDate");
            DropColumn("dbo.CommitmentCsvs", "WorkersCompReceived");
            DropColumn("dbo.CommitmentCsvs", "WorkersCompLimit");
            DropColumn("dbo.CommitmentCsvs", "WorkersCompExpDate");
            DropColumn("dbo.CommitmentCsvs", "WorkersCompEffDate");
            DropColumn("dbo.CommitmentCsvs", "WorkersCompPolicy");
            DropColumn("dbo.CommitmentCsvs", "WorkersCompCompany");
            DropColumn("dbo.CommitmentCsvs", "WorkersCompRequired");
            // The remaining drops remove the base commitment columns added at the top of Up,
            // ending with CommitmentId.
            DropColumn("dbo.CommitmentCsvs", "Vendor");
            DropColumn("dbo.CommitmentCsvs", "CommitmentType");
            DropColumn("dbo.CommitmentCsvs", "BoughtOut");
            DropColumn("dbo.CommitmentCsvs", "UnitDescription");
            DropColumn("dbo.CommitmentCsvs", "Tax");
            DropColumn("dbo.CommitmentCsvs", "TaxGroup");
            DropColumn("dbo.CommitmentCsvs", "Extra");
            DropColumn("dbo.CommitmentCsvs", "Job");
            DropColumn("dbo.CommitmentCsvs", "ScopeOfWork");
            DropColumn("dbo.CommitmentCsvs", "DeliveryDate");
            DropColumn("dbo.CommitmentCsvs", "RetainagePercent");
            DropColumn("dbo.CommitmentCsvs", "ItemNumber");
            // After this drop, no column added by Up remains on dbo.CommitmentCsvs.
            DropColumn("dbo.CommitmentCsvs", "CommitmentId");
        }
    }
}
