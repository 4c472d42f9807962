/*
 * Reshapes the dbo.CommitmentCsvs table for Entity Framework 6 Code First migrations. Up adds 88
 * nullable columns and then drops 46 existing ones, and Down reverses this by re-adding those 46
 * and dropping the 88. The class is partial: its other half implements IMigrationMetadata,
 * returning the migration Id, a null Source and a Target model string read from the class's
 * resources. Neither method moves data between columns, so values held only in dropped columns are
 * gone after Up, and Down brings those columns back empty.
 */
namespace PriviNia.Partners.Sage300Cre.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class UpdatedCommitmentCsv1 : DbMigration
    {
        /// <summary>
        /// The migrator calls this when moving the database forward past this migration. Each
        /// AddColumn and DropColumn only records an operation, and the SQL is generated from that
        /// list after the method returns, so the statement order here is the order in which the
        /// operations are emitted.
        /// </summary>
        public override void Up()
        {
            // No builder call in this file passes a nullable argument, so each column is created
            // nullable. That lets a column be added to a table that already has rows without
            // supplying a default, and those rows get null in it.
            AddColumn("dbo.CommitmentCsvs", "VendorId", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "Date", c => c.DateTime());
            // The Boolean columns are nullable as well, so a row that predates this migration
            // holds neither true nor false in them, only null. Any code reading these columns has
            // to handle that third state.
            AddColumn("dbo.CommitmentCsvs", "CommittedToJc", c => c.Boolean());
            AddColumn("dbo.CommitmentCsvs", "Closed", c => c.Boolean());
            AddColumn("dbo.CommitmentCsvs", "Printed", c => c.Boolean());
            // The To* and ShipTo* groups hold two separate addresses, each with the same five
            // parts: two lines, city, state and zip code. No maxLength is given to c.String(), so
            // the provider's default string length applies.
            AddColumn("dbo.CommitmentCsvs", "ToAddress1", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "ToAddress2", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "ToCity", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "ToState", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "ToZipCode", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "ShipToAddress1", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "ShipToAddress2", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "ShipToCity", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "ShipToState", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "ShipToZipCode", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "OrderedBy", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "Terms", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "ShipVia", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "FreeOnBoard", c => c.String());
            // MiscAlpa5 is the literal column name. A model property mapped to it has to use this
            // exact spelling.
            AddColumn("dbo.CommitmentCsvs", "MiscAlpa5", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "MiscDate2", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "MiscDate3", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "StartupNotification", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "ScheduledStart", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "ActualStart", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "SchedCompletion", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "ActualCompletion", c => c.DateTime());
            // WorkersCompEffective, WorkersCompExpiration and WorkersCompReceivedDate are added
            // here, while WorkersCompEffDate, WorkersCompExpDate and WorkersCompRecDate are
            // dropped below. Because this is an add plus a drop rather than a rename, no existing
            // dates carry over to the new columns.
            AddColumn("dbo.CommitmentCsvs", "WorkersCompEffective", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "WorkersCompExpiration", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "WorkersCompReceivedDate", c => c.DateTime());
            // The Auto* columns arrive as new columns while the matching Automobile* columns are
            // dropped further down. For example, AutomobileLimit gives way to AutoLimit with the
            // same decimal(18,2) shape, but the values are not copied.
            AddColumn("dbo.CommitmentCsvs", "AutoRequired", c => c.Boolean());
            AddColumn("dbo.CommitmentCsvs", "AutoCompany", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "AutoPolicy", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "AutoEffective", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "AutoExpiration", c => c.DateTime());
            // Precision 18 with scale 2 gives decimal(18,2): up to 16 digits before the point and
            // exactly two after. The largest value is therefore 9999999999999999.99, and a value
            // such as 12.345 cannot keep its third decimal place.
            AddColumn("dbo.CommitmentCsvs", "AutoLimit", c => c.Decimal(precision: 18, scale: 2));
            AddColumn("dbo.CommitmentCsvs", "AutoReceived", c => c.Boolean());
            AddColumn("dbo.CommitmentCsvs", "AutoReceivedDate", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "AutoReceivedBy", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "AutoOverride", c => c.Boolean());
            // General liability follows the same pattern. GenLiabilityCo, GenLiabilityPolicy and
            // GenLiabilityLimit stand in for GeneralLiabilityCompany, GeneralLiabilityPolicy and
            // GeneralLiabilityLimit, and the Effective, Expiration and ReceivedDate columns stand
            // in for GenLiabilityEffDate, GenLiabilityExpDate and GenLiabilityRecDate. All of them
            // start as fresh, empty columns.
            AddColumn("dbo.CommitmentCsvs", "GenLiabilityCo", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "GenLiabilityPolicy", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "GenLiabilityEffective", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "GenLiabilityExpiration", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "GenLiabilityLimit", c => c.Decimal(precision: 18, scale: 2));
            AddColumn("dbo.CommitmentCsvs", "GenLiabilityReceivedDate", c => c.DateTime());
            // The Umbrella, Custom1 and Custom2 date pairs drop the Date suffix used by the
            // columns removed below, such as UmbrellaEffectiveDate and Custom1ExpirationDate. The
            // type stays DateTime, but contents are not moved.
            AddColumn("dbo.CommitmentCsvs", "UmbrellaEffective", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "UmbrellaExpiration", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "Custom1Effective", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "Custom1Expiration", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "Custom2Effective", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "Custom2Expiration", c => c.DateTime());
            // The Your* and Vendor* groups mirror each other, each with a verbal string, a
            // signed-by string and a signed-on date. YourIssuedBy has no vendor counterpart.
            AddColumn("dbo.CommitmentCsvs", "YourVerbal", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "YourIssuedBy", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "YourSignedBy", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "YourSignedOn", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "VerbalApprovalRecDue", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "VerbalApprovalReceived", c => c.Boolean());
            AddColumn("dbo.CommitmentCsvs", "VendorVerbal", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "VendorSignedBy", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "VendorSignedOn", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "ContractIssuedDue", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "SignedContractRecDue", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "InsuranceCertRecDue", c => c.DateTime());
            // InsuranceCertRecDue and InsuranceCertificateRec take the place of the dropped
            // InsCertificateDueDate and InsCertificateReceived, keeping the same DateTime and
            // Boolean types.
            AddColumn("dbo.CommitmentCsvs", "InsuranceCertificateRec", c => c.Boolean());
            // Each of the four misc checklist items is a Boolean flag followed by its own due-date
            // column, added as pairs from 1 to 4. Down drops them in the reverse order.
            AddColumn("dbo.CommitmentCsvs", "MiscChecklist1", c => c.Boolean());
            AddColumn("dbo.CommitmentCsvs", "MiscChecklist1Due", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "MiscChecklist2", c => c.Boolean());
            AddColumn("dbo.CommitmentCsvs", "MiscChecklist2Due", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "MiscChecklist3", c => c.Boolean());
            AddColumn("dbo.CommitmentCsvs", "MiscChecklist3Due", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "MiscChecklist4", c => c.Boolean());
            AddColumn("dbo.CommitmentCsvs", "MiscChecklist4Due", c => c.DateTime());
            // The performance bond and payment bond groups share one shape: a required flag, a
            // received-due date, a received flag, a decimal(18,2) amount, and surety, contact and
            // phone strings. Only the abbreviations differ, for example PerformanceBondAmt versus
            // PaymentBondAmount.
            AddColumn("dbo.CommitmentCsvs", "PerformanceBondReq", c => c.Boolean());
            AddColumn("dbo.CommitmentCsvs", "PerformBondRecDue", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "PerformanceBondRec", c => c.Boolean());
            AddColumn("dbo.CommitmentCsvs", "PerformanceBondAmt", c => c.Decimal(precision: 18, scale: 2));
            AddColumn("dbo.CommitmentCsvs", "PerformanceBondSurety", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "PerformBondContact", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "PerformBondPhone", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "PaymentBondRequired", c => c.Boolean());
            AddColumn("dbo.CommitmentCsvs", "PaymentBondRecDue", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "PaymentBondReceived", c => c.Boolean());
            AddColumn("dbo.CommitmentCsvs", "PaymentBondAmount", c => c.Decimal(precision: 18, scale: 2));
            AddColumn("dbo.CommitmentCsvs", "PaymentBondSurety", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "PaymentBondContact", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "PaymentBondPhone", c => c.String());
            // This is the last added column. All adds run before the first drop, so between these
            // two blocks the table holds both the old and the new column sets.
            AddColumn("dbo.CommitmentCsvs", "MasterComplianceApproval", c => c.Boolean());
            // From here the old columns are dropped together with their data. None of the 46
            // removed columns is read before it goes, so nothing in this method keeps values such
            // as Amount or Vendor.
            DropColumn("dbo.CommitmentCsvs", "ItemNumber");
            // Job, Extra, CostCode and Category are dropped without any column of a similar name
            // being added in Up.
            DropColumn("dbo.CommitmentCsvs", "Job");
            DropColumn("dbo.CommitmentCsvs", "Extra");
            DropColumn("dbo.CommitmentCsvs", "CostCode");
            DropColumn("dbo.CommitmentCsvs", "Category");
            DropColumn("dbo.CommitmentCsvs", "TaxGroup");
            // Tax, Units, UnitCost and Amount are the decimal(18,2) columns in this block, and
            // Down re-adds them with that same shape.
            DropColumn("dbo.CommitmentCsvs", "Tax");
            DropColumn("dbo.CommitmentCsvs", "Units");
            DropColumn("dbo.CommitmentCsvs", "UnitCost");
            DropColumn("dbo.CommitmentCsvs", "UnitDescription");
            DropColumn("dbo.CommitmentCsvs", "Amount");
            // VendorId, added above, is a separate string column and receives none of the values
            // in the Vendor column dropped here.
            DropColumn("dbo.CommitmentCsvs", "BoughtOut");
            DropColumn("dbo.CommitmentCsvs", "Vendor");
            DropColumn("dbo.CommitmentCsvs", "WorkersCompEffDate");
            DropColumn("dbo.CommitmentCsvs", "WorkersCompExpDate");
            DropColumn("dbo.CommitmentCsvs", "WorkersCompRecDate");
            DropColumn("dbo.CommitmentCsvs", "AutomobileRequired");
            DropColumn("dbo.CommitmentCsvs", "AutomobileCompany");
            DropColumn("dbo.CommitmentCsvs", "AutomobilePolicy");
            DropColumn("dbo.CommitmentCsvs", "AutomobileEffectiveDate");
            DropColumn("dbo.CommitmentCsvs", "AutomobileExpDate");
            DropColumn("dbo.CommitmentCsvs", "AutomobileLimit");
            DropColumn("dbo.CommitmentCsvs", "AutomobileReceived");
            DropColumn("dbo.CommitmentCsvs", "AutomobileReceivedDate");
            DropColumn("dbo.CommitmentCsvs", "AutomobileReceivedBy");
            DropColumn("dbo.CommitmentCsvs", "AutomobileOverride");
            DropColumn("dbo.CommitmentCsvs", "GeneralLiabilityCompany");
            DropColumn("dbo.CommitmentCsvs", "GeneralLiabilityPolicy");
            DropColumn("dbo.CommitmentCsvs", "GenLiabilityEffDate");
            DropColumn("dbo.CommitmentCsvs", "GenLiabilityExpDate");
            DropColumn("dbo.CommitmentCsvs", "GeneralLiabilityLimit");
            DropColumn("dbo.CommitmentCsvs", "GenLiabilityRecDate");
            DropColumn("dbo.CommitmentCsvs", "UmbrellaEffectiveDate");
            DropColumn("dbo.CommitmentCsvs", "UmbrellaExpirationDate");
            DropColumn("dbo.CommitmentCsvs", "Custom1EffectiveDate");
            DropColumn("dbo.CommitmentCsvs", "Custom1ExpirationDate");
            DropColumn("dbo.CommitmentCsvs", "Custom2EffectiveDate");
            DropColumn("dbo.CommitmentCsvs", "Custom2ExpirationDate");
            DropColumn("dbo.CommitmentCsvs", "InsCertificateDueDate");
            DropColumn("dbo.CommitmentCsvs", "InsCertificateReceived");
            // SafetyReviewed, Pmapproval and FullyExecuted, each with its date column, are dropped
            // without any same-named column being added by Up. Down re-creates all six.
            DropColumn("dbo.CommitmentCsvs", "SafetyReviewed");
            DropColumn("dbo.CommitmentCsvs", "SafetyReviewedDate");
            DropColumn("dbo.CommitmentCsvs", "Pmapproval");
            DropColumn("dbo.CommitmentCsvs", "PmapprovalDate");
            DropColumn("dbo.CommitmentCsvs", "FullyExecuted");
            DropColumn("dbo.CommitmentCsvs", "FullyExecutedDate");
        }
        
        /// <summary>
        /// The migrator calls this when rolling the database back below this migration. It first
        /// re-adds the 46 columns Up dropped, in the reverse of their drop order, then drops the 88
        /// columns Up added, again reversed. The statements therefore run as a mirror image of Up.
        /// </summary>
        public override void Down()
        {
            // Re-added columns come back with the types given here, all nullable, and every
            // existing row gets null in them. Whatever the columns held before Up ran is not
            // restored.
            AddColumn("dbo.CommitmentCsvs", "FullyExecutedDate", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "FullyExecuted", c => c.Boolean());
            AddColumn("dbo.CommitmentCsvs", "PmapprovalDate", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "Pmapproval", c => c.Boolean());
            AddColumn("dbo.CommitmentCsvs", "SafetyReviewedDate", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "SafetyReviewed", c => c.Boolean());
            AddColumn("dbo.CommitmentCsvs", "InsCertificateReceived", c => c.Boolean());
            AddColumn("dbo.CommitmentCsvs", "InsCertificateDueDate", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "Custom2ExpirationDate", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "Custom2EffectiveDate", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "Custom1ExpirationDate", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "Custom1EffectiveDate", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "UmbrellaExpirationDate", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "UmbrellaEffectiveDate", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "GenLiabilityRecDate", c => c.DateTime());
            // The decimal columns re-added in Down are GeneralLiabilityLimit, AutomobileLimit,
            // Amount, UnitCost, Units, Tax and ItemNumber, and all of them use decimal(18,2).
            AddColumn("dbo.CommitmentCsvs", "GeneralLiabilityLimit", c => c.Decimal(precision: 18, scale: 2));
            AddColumn("dbo.CommitmentCsvs", "GenLiabilityExpDate", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "GenLiabilityEffDate", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "GeneralLiabilityPolicy", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "GeneralLiabilityCompany", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "AutomobileOverride", c => c.Boolean());
            AddColumn("dbo.CommitmentCsvs", "AutomobileReceivedBy", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "AutomobileReceivedDate", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "AutomobileReceived", c => c.Boolean());
            AddColumn("dbo.CommitmentCsvs", "AutomobileLimit", c => c.Decimal(precision: 18, scale: 2));
            AddColumn("dbo.CommitmentCsvs", "AutomobileExpDate", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "AutomobileEffectiveDate", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "AutomobilePolicy", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "AutomobileCompany", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "AutomobileRequired", c => c.Boolean());
            AddColumn("dbo.CommitmentCsvs", "WorkersCompRecDate", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "WorkersCompExpDate", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "WorkersCompEffDate", c => c.DateTime());
            AddColumn("dbo.CommitmentCsvs", "Vendor", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "BoughtOut", c => c.Boolean());
            AddColumn("dbo.CommitmentCsvs", "Amount", c => c.Decimal(precision: 18, scale: 2));
            AddColumn("dbo.CommitmentCsvs", "UnitDescription", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "UnitCost", c => c.Decimal(precision: 18, scale: 2));
            AddColumn("dbo.CommitmentCsvs", "Units", c => c.Decimal(precision: 18, scale: 2));
            AddColumn("dbo.CommitmentCsvs", "Tax", c => c.Decimal(precision: 18, scale: 2));
            AddColumn("dbo.CommitmentCsvs", "TaxGroup", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "Category", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "CostCode", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "Extra", c => c.String());
            AddColumn("dbo.CommitmentCsvs", "Job", c => c.String());
            // ItemNumber is re-created as decimal(18,2) rather than as an integer type, so a whole
            // item number such as 42 is stored as 42.00.
            AddColumn("dbo.CommitmentCsvs", "ItemNumber", c => c.Decimal(precision: 18, scale: 2));
            // Dropping the columns that Up added discards any values written into them since Up
            // ran, including those in the Auto*, GenLiability* and bond columns.
            DropColumn("dbo.CommitmentCsvs", "MasterComplianceApproval");
            DropColumn("dbo.CommitmentCsvs", "PaymentBondPhone");
            DropColumn("dbo.CommitmentCsvs", "PaymentBondContact");
            DropColumn("dbo.CommitmentCsvs", "PaymentBondSurety");
            DropColumn("dbo.CommitmentCsvs", "PaymentBondAmount");
            DropColumn("dbo.CommitmentCsvs", "PaymentBondReceived");
            DropColumn("dbo.CommitmentCsvs", "PaymentBondRecDue");
            DropColumn("dbo.CommitmentCsvs", "PaymentBondRequired");
            DropColumn("dbo.CommitmentCsvs", "PerformBondPhone");
            DropColumn("dbo.CommitmentCsvs", "PerformBondContact");
            DropColumn("dbo.CommitmentCsvs", "PerformanceBondSurety");
            DropColumn("dbo.CommitmentCsvs", "PerformanceBondAmt");
            DropColumn("dbo.CommitmentCsvs", "PerformanceBondRec");
            DropColumn("dbo.CommitmentCsvs", "PerformBondRecDue");
            DropColumn("dbo.CommitmentCsvs", "PerformanceBondReq");
            DropColumn("dbo.CommitmentCsvs", "MiscChecklist4Due");
            DropColumn("dbo.CommitmentCsvs", "MiscChecklist4");
            DropColumn("dbo.CommitmentCsvs", "MiscChecklist3Due");
            DropColumn("dbo.CommitmentCsvs", "MiscChecklist3");
            DropColumn("dbo.CommitmentCsvs", "MiscChecklist2Due");
            DropColumn("dbo.CommitmentCsvs", "MiscChecklist2");
            DropColumn("dbo.CommitmentCsvs", "MiscChecklist1Due");
            DropColumn("dbo.CommitmentCsvs", "MiscChecklist1");
            DropColumn("dbo.CommitmentCsvs", "InsuranceCertificateRec");
            DropColumn("dbo.CommitmentCsvs", "InsuranceCertRecDue");
            DropColumn("dbo.CommitmentCsvs", "SignedContractRecDue");
            DropColumn("dbo.CommitmentCsvs", "ContractIssuedDue");
            DropColumn("dbo.CommitmentCsvs", "VendorSignedOn");
            DropColumn("dbo.CommitmentCsvs", "VendorSignedBy");
            DropColumn("dbo.CommitmentCsvs", "VendorVerbal");
            DropColumn("dbo.CommitmentCsvs", "VerbalApprovalReceived");
            DropColumn("dbo.CommitmentCsvs", "VerbalApprovalRecDue");
            DropColumn("dbo.CommitmentCsvs", "YourSignedOn");
            DropColumn("dbo.CommitmentCsvs", "YourSignedBy");
            DropColumn("dbo.CommitmentCsvs", "YourIssuedBy");
            DropColumn("dbo.CommitmentCsvs", "YourVerbal");
            DropColumn("dbo.CommitmentCsvs", "Custom2Expiration");
            DropColumn("dbo.CommitmentCsvs", "Custom2Effective");
            DropColumn("dbo.CommitmentCsvs", "Custom1Expiration");
            DropColumn("dbo.CommitmentCsvs", "Custom1Effective");
            DropColumn("dbo.CommitmentCsvs", "UmbrellaExpiration");
            DropColumn("dbo.CommitmentCsvs", "UmbrellaEffective");
            DropColumn("dbo.CommitmentCsvs", "GenLiabilityReceivedDate");
            DropColumn("dbo.CommitmentCsvs", "GenLiabilityLimit");
            DropColumn("dbo.CommitmentCsvs", "GenLiabilityExpiration");
            DropColumn("dbo.CommitmentCsvs", "GenLiabilityEffective");
            DropColumn("dbo.CommitmentCsvs", "GenLiabilityPolicy");
            DropColumn("dbo.CommitmentCsvs", "GenLiabilityCo");
            DropColumn("dbo.CommitmentCsvs", "AutoOverride");
            DropColumn("dbo.CommitmentCsvs", "AutoReceivedBy");
            DropColumn("dbo.CommitmentCsvs", "AutoReceivedDate");
            DropColumn("dbo.CommitmentCsvs", "AutoReceived");
            DropColumn("dbo.CommitmentCsvs", "AutoLimit");
            DropColumn("dbo.CommitmentCsvs", "AutoExpiration");
            DropColumn("dbo.CommitmentCsvs", "AutoEffective");
            DropColumn("dbo.CommitmentCsvs", "AutoPolicy");
            DropColumn("dbo.CommitmentCsvs", "AutoCompany");
            DropColumn("dbo.CommitmentCsvs", "AutoRequired");
            DropColumn("dbo.CommitmentCsvs", "WorkersCompReceivedDate");
            DropColumn("dbo.CommitmentCsvs", "WorkersCompExpiration");
            // WorkersCompEffective is dropped only after WorkersCompEffDate was re-added above, so
            // for a time both naming sets exist, just as they did partway through Up.
            DropColumn("dbo.CommitmentCsvs", "WorkersCompEffective");
            DropColumn("dbo.CommitmentCsvs", "ActualCompletion");
            DropColumn("dbo.CommitmentCsvs", "SchedCompletion");
            DropColumn("dbo.CommitmentCsvs", "ActualStart");
            DropColumn("dbo.CommitmentCsvs", "ScheduledStart");
            DropColumn("dbo.CommitmentCsvs", "StartupNotification");
            DropColumn("dbo.CommitmentCsvs", "MiscDate3");
            DropColumn("dbo.CommitmentCsvs", "MiscDate2");
            DropColumn("dbo.CommitmentCsvs", "MiscAlpa5");
            DropColumn("dbo.CommitmentCsvs", "FreeOnBoard");
            DropColumn("dbo.CommitmentCsvs", "ShipVia");
            DropColumn("dbo.CommitmentCsvs", "Terms");
            DropColumn("dbo.CommitmentCsvs", "OrderedBy");
            DropColumn("dbo.CommitmentCsvs", "ShipToZipCode");
            DropColumn("dbo.CommitmentCsvs", "ShipToState");
            DropColumn("dbo.CommitmentCsvs", "ShipToCity");
            DropColumn("dbo.CommitmentCsvs", "ShipToAddress2");
            DropColumn("dbo.CommitmentCsvs", "ShipToAddress1");
            DropColumn("dbo.CommitmentCsvs", "ToZipCode");
            DropColumn("dbo.CommitmentCsvs", "ToState");
            DropColumn("dbo.CommitmentCsvs", "ToCity");
            DropColumn("dbo.CommitmentCsvs", "ToAddress2");
            DropColumn("dbo.CommitmentCsvs", "ToAddress1");
            DropColumn("dbo.CommitmentCsvs", "Printed");
            DropColumn("dbo.CommitmentCsvs", "Closed");
            DropColumn("dbo.CommitmentCsvs", "CommittedToJc");
            DropColumn("dbo.CommitmentCsvs", "Date");
            // VendorId was the first column Up added, so it is the last one Down drops, leaving
            // the table with the column names it had before this migration.
            DropColumn("dbo.CommitmentCsvs", "VendorId");
        }
    }
}
