/*
 * Adds a long run of columns to the dbo.Accounts table in Up and removes the same columns in Down,
 * as one Entity Framework 6 code-based migration. Down drops the columns in the reverse of the
 * order Up adds them, so Up followed by Down leaves the table's column set as it was, but any data
 * written to the dropped columns is lost. The class is partial: its other declaration implements
 * IMigrationMetadata, which supplies the Id the framework records in its migration history and the
 * Target model snapshot read from the class's resources. Neither method touches rows directly;
 * each call only queues a schema operation that the framework turns into SQL afterwards.
 */
namespace PriviNia.Partners.Selrotix.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddDownloadError : DbMigration
    {
        /// <summary>
        /// Runs when the database is brought up to or past this migration. Each call below only
        /// records an add-column operation. SQL is generated after Up returns, in the same order as
        /// the calls, so a column's place in this list is the order in which its statement is
        /// issued. A name already present in dbo.Accounts makes that statement fail, because
        /// nothing here checks whether a column exists.
        /// </summary>
        public override void Up()
        {
            // A column built with c.String() and no other arguments is nullable and gets no length
            // limit from this code. Existing rows simply hold NULL, so no default value is needed,
            // and whatever maximum the provider uses for an unbounded string applies.
            AddColumn("dbo.Accounts", "CreateStage", c => c.String());
            // A date of birth is kept as text rather than a DateTime, so the database enforces no
            // date format or range. Any parsing or checking has to happen in the code that reads
            // or writes this column.
            AddColumn("dbo.Accounts", "BirthDate", c => c.String());
            AddColumn("dbo.Accounts", "FederalFilingStatus", c => c.String());
            AddColumn("dbo.Accounts", "FederalExemptions", c => c.String());
            AddColumn("dbo.Accounts", "StateTaxTable", c => c.String());
            AddColumn("dbo.Accounts", "StateFilingStatus", c => c.String());
            AddColumn("dbo.Accounts", "StateExemptions", c => c.String());
            AddColumn("dbo.Accounts", "State2TaxTable", c => c.String());
            AddColumn("dbo.Accounts", "State2FilingStatus", c => c.String());
            AddColumn("dbo.Accounts", "State2Exemptions", c => c.String());
            AddColumn("dbo.Accounts", "State3TaxTable", c => c.String());
            AddColumn("dbo.Accounts", "State3FilingStatus", c => c.String());
            AddColumn("dbo.Accounts", "State3Exemptions", c => c.String());
            // Bank and account numbers are also text, which keeps leading zeros that a numeric
            // column would drop: a value of 000123 stays six characters long.
            AddColumn("dbo.Accounts", "DirectDepositBankNo", c => c.String());
            AddColumn("dbo.Accounts", "DirectDepositAccountNo", c => c.String());
            AddColumn("dbo.Accounts", "AccountNumber", c => c.String());
            AddColumn("dbo.Accounts", "ClassifyAs", c => c.String());
            AddColumn("dbo.Accounts", "GLAccessCode", c => c.String());
            AddColumn("dbo.Accounts", "Notes", c => c.String());
            // This is the first non-nullable column. Unlike the strings above, a NOT NULL column
            // added to a table that already has rows needs a value for each of those rows. No
            // defaultValue or defaultValueSql is passed here, so any such value comes from the
            // migration SQL generator. The matching model property must be a non-nullable DateTime
            // for the model and this schema to agree.
            AddColumn("dbo.Accounts", "Updated", c => c.DateTime(nullable: false));
            AddColumn("dbo.Accounts", "Hired", c => c.DateTime(nullable: false));
            AddColumn("dbo.Accounts", "Terminated", c => c.DateTime(nullable: false));
            AddColumn("dbo.Accounts", "ReHired", c => c.DateTime(nullable: false));
            // Hours, rates and units are stored as strings, not numbers, so sorting and comparison
            // in SQL work on text: '10' sorts before '9'. Any arithmetic on these values has to
            // parse them first, and an empty or non-numeric value gets through the schema
            // unchecked.
            AddColumn("dbo.Accounts", "LaborHours", c => c.String());
            AddColumn("dbo.Accounts", "LaborRate", c => c.String());
            AddColumn("dbo.Accounts", "LaborUnit", c => c.String());
            // The five numbered rates are separate columns rather than rows of a child table. A
            // sixth rate would need another column and another migration.
            AddColumn("dbo.Accounts", "Rate1", c => c.String());
            AddColumn("dbo.Accounts", "Rate2", c => c.String());
            AddColumn("dbo.Accounts", "Rate3", c => c.String());
            AddColumn("dbo.Accounts", "Rate4", c => c.String());
            AddColumn("dbo.Accounts", "Rate5", c => c.String());
            AddColumn("dbo.Accounts", "TotalHours", c => c.String());
            AddColumn("dbo.Accounts", "ETCI", c => c.String());
            // UserDefined1 through UserDefined8 are plain nullable text columns; the schema gives
            // them no type or meaning.
            AddColumn("dbo.Accounts", "UserDefined1", c => c.String());
            AddColumn("dbo.Accounts", "UserDefined2", c => c.String());
            AddColumn("dbo.Accounts", "UserDefined3", c => c.String());
            AddColumn("dbo.Accounts", "UserDefined4", c => c.String());
            AddColumn("dbo.Accounts", "UserDefined5", c => c.String());
            AddColumn("dbo.Accounts", "UserDefined6", c => c.String());
            AddColumn("dbo.Accounts", "UserDefined7", c => c.String());
            AddColumn("dbo.Accounts", "UserDefined8", c => c.String());
            AddColumn("dbo.Accounts", "StandardDeduct", c => c.String());
            AddColumn("dbo.Accounts", "PercentDeduct", c => c.String());
            AddColumn("dbo.Accounts", "MinInsurance", c => c.String());
            AddColumn("dbo.Accounts", "TotalInsurance", c => c.String());
            AddColumn("dbo.Accounts", "UnitsOver", c => c.String());
            AddColumn("dbo.Accounts", "AmountOver", c => c.String());
            AddColumn("dbo.Accounts", "ExceptionalClaim", c => c.String());
            AddColumn("dbo.Accounts", "LiabilityCode", c => c.String());
            // ClosingDate is a non-nullable DateTime, while ClosingMonth, added much further down,
            // is a string. They are independent columns, and nothing here keeps their values
            // consistent.
            AddColumn("dbo.Accounts", "ClosingDate", c => c.DateTime(nullable: false));
            AddColumn("dbo.Accounts", "MinUnit", c => c.String());
            AddColumn("dbo.Accounts", "BenefitRate", c => c.String());
            AddColumn("dbo.Accounts", "FreqBilling", c => c.String());
            AddColumn("dbo.Accounts", "BillingDate", c => c.DateTime(nullable: false));
            AddColumn("dbo.Accounts", "DaysThroughNextBilling", c => c.String());
            // Every Boolean column in this migration is declared non-nullable, like the DateTime
            // ones. Each existing row must therefore receive a value when the column is added, and
            // the model property needs to be a plain bool, not a nullable one, to match.
            AddColumn("dbo.Accounts", "IncludeEquipmentHours", c => c.Boolean(nullable: false));
            AddColumn("dbo.Accounts", "OverCalculation", c => c.String());
            AddColumn("dbo.Accounts", "OverDistribution", c => c.String());
            AddColumn("dbo.Accounts", "LaborDistribution", c => c.String());
            AddColumn("dbo.Accounts", "EmployeeUnionCode", c => c.String());
            AddColumn("dbo.Accounts", "EmpType", c => c.String());
            AddColumn("dbo.Accounts", "WorkersCompCategory", c => c.String());
            AddColumn("dbo.Accounts", "WorkersCompCode", c => c.String());
            AddColumn("dbo.Accounts", "WorkersCompState", c => c.String());
            AddColumn("dbo.Accounts", "WorkersCompAmtOrRate", c => c.String());
            AddColumn("dbo.Accounts", "WSIBClassCode", c => c.String());
            AddColumn("dbo.Accounts", "WSIBAssignmentCode", c => c.String());
            AddColumn("dbo.Accounts", "WSIBUnionCode", c => c.String());
            AddColumn("dbo.Accounts", "WSIBGradeClass", c => c.String());
            AddColumn("dbo.Accounts", "WSIBExpCode", c => c.String());
            AddColumn("dbo.Accounts", "SUTASegmentID", c => c.String());
            AddColumn("dbo.Accounts", "SUTAStateNumber", c => c.String());
            AddColumn("dbo.Accounts", "LastPaymentDate", c => c.DateTime(nullable: false));
            AddColumn("dbo.Accounts", "LastPaymentAmount", c => c.String());
            AddColumn("dbo.Accounts", "HomeEquipment", c => c.String());
            AddColumn("dbo.Accounts", "Holidays", c => c.String());
            AddColumn("dbo.Accounts", "DaysContract", c => c.String());
            // The seven daily hour columns run from Sunday to Saturday, but the three UseHours
            // flags that follow cover only Friday, Saturday and Sunday. Code that pairs a day's
            // hours with its flag has no flag to check for Monday through Thursday.
            AddColumn("dbo.Accounts", "HoursSunday", c => c.String());
            AddColumn("dbo.Accounts", "HoursMonday", c => c.String());
            AddColumn("dbo.Accounts", "HoursTuesday", c => c.String());
            AddColumn("dbo.Accounts", "HoursWednesday", c => c.String());
            AddColumn("dbo.Accounts", "HoursThursday", c => c.String());
            AddColumn("dbo.Accounts", "HoursFriday", c => c.String());
            AddColumn("dbo.Accounts", "HoursSaturday", c => c.String());
            AddColumn("dbo.Accounts", "UseHoursFriday", c => c.Boolean(nullable: false));
            AddColumn("dbo.Accounts", "UseHoursSaturday", c => c.Boolean(nullable: false));
            AddColumn("dbo.Accounts", "UseHoursSunday", c => c.Boolean(nullable: false));
            AddColumn("dbo.Accounts", "AllocateRevenueByEmployee", c => c.Boolean(nullable: false));
            AddColumn("dbo.Accounts", "QuantityPriceDecimal", c => c.String());
            AddColumn("dbo.Accounts", "FilingStatus", c => c.String());
            AddColumn("dbo.Accounts", "TaxTable", c => c.String());
            AddColumn("dbo.Accounts", "PayGrade", c => c.String());
            AddColumn("dbo.Accounts", "PayrollTypeID", c => c.String());
            AddColumn("dbo.Accounts", "BillingClassID", c => c.String());
            AddColumn("dbo.Accounts", "BidStatus", c => c.String());
            AddColumn("dbo.Accounts", "UserName", c => c.String());
            AddColumn("dbo.Accounts", "TitleID", c => c.String());
            AddColumn("dbo.Accounts", "DateExpires", c => c.DateTime(nullable: false));
            AddColumn("dbo.Accounts", "SeattleTax", c => c.String());
            AddColumn("dbo.Accounts", "PlaceOfBirth", c => c.String());
            AddColumn("dbo.Accounts", "LicenseNumber", c => c.String());
            AddColumn("dbo.Accounts", "LicenseState", c => c.String());
            AddColumn("dbo.Accounts", "LicenseExpiresDate", c => c.DateTime(nullable: false));
            AddColumn("dbo.Accounts", "ExceptionStatus", c => c.String());
            AddColumn("dbo.Accounts", "DateLastWorked", c => c.DateTime(nullable: false));
            AddColumn("dbo.Accounts", "Notes2", c => c.String());
            AddColumn("dbo.Accounts", "Notes3", c => c.String());
            // Resume and the three Notes columns are unbounded nullable text, so long free-form
            // content fits. Nothing in this migration creates an index on any column.
            AddColumn("dbo.Accounts", "Resume", c => c.String());
            AddColumn("dbo.Accounts", "Source", c => c.String());
            AddColumn("dbo.Accounts", "MedicalCertCompletionDate", c => c.DateTime(nullable: false));
            AddColumn("dbo.Accounts", "InsuranceCheckDate", c => c.DateTime(nullable: false));
            // A column with a prefix and an underscore is still an ordinary column of
            // dbo.Accounts. The prefix is part of the name, so SQL or mappings that refer to it
            // must use the full name.
            AddColumn("dbo.Accounts", "RiskManagement_SHQualifiedInsCheckdate", c => c.DateTime(nullable: false));
            AddColumn("dbo.Accounts", "RiskManagement_SHEquipInspDate", c => c.DateTime(nullable: false));
            AddColumn("dbo.Accounts", "RiskManagement_SHCertJobSite", c => c.String());
            AddColumn("dbo.Accounts", "RiskManagement_ACAFormsMiscComments", c => c.String());
            AddColumn("dbo.Accounts", "RiskManagement_SHComments", c => c.String());
            // Address1 gains only Attention, Phone3 and Mobile here, while Address2 and Address3
            // also gain FAX and Phone2. The three address groups do not get the same set of new
            // columns from this migration.
            AddColumn("dbo.Accounts", "Address1_Attention", c => c.String());
            AddColumn("dbo.Accounts", "Address1_Phone3", c => c.String());
            AddColumn("dbo.Accounts", "Address1_Mobile", c => c.String());
            AddColumn("dbo.Accounts", "Address2_Attention", c => c.String());
            AddColumn("dbo.Accounts", "Address2_FAX", c => c.String());
            AddColumn("dbo.Accounts", "Address2_Phone2", c => c.String());
            AddColumn("dbo.Accounts", "Address2_Phone3", c => c.String());
            AddColumn("dbo.Accounts", "Address2_Mobile", c => c.String());
            AddColumn("dbo.Accounts", "Address3_Attention", c => c.String());
            AddColumn("dbo.Accounts", "Address3_FAX", c => c.String());
            AddColumn("dbo.Accounts", "Address3_Phone2", c => c.String());
            AddColumn("dbo.Accounts", "Address3_Phone3", c => c.String());
            AddColumn("dbo.Accounts", "Address3_Mobile", c => c.String());
            // The fourteen numbered columns, OverEquipBillingDay1 through OverEquipBillingDay14,
            // are separate text fields. Down removes them from 14 back to 1.
            AddColumn("dbo.Accounts", "OverEquipBillingDay1", c => c.String());
            AddColumn("dbo.Accounts", "OverEquipBillingDay2", c => c.String());
            AddColumn("dbo.Accounts", "OverEquipBillingDay3", c => c.String());
            AddColumn("dbo.Accounts", "OverEquipBillingDay4", c => c.String());
            AddColumn("dbo.Accounts", "OverEquipBillingDay5", c => c.String());
            AddColumn("dbo.Accounts", "OverEquipBillingDay6", c => c.String());
            AddColumn("dbo.Accounts", "OverEquipBillingDay7", c => c.String());
            AddColumn("dbo.Accounts", "OverEquipBillingDay8", c => c.String());
            AddColumn("dbo.Accounts", "OverEquipBillingDay9", c => c.String());
            AddColumn("dbo.Accounts", "OverEquipBillingDay10", c => c.String());
            AddColumn("dbo.Accounts", "OverEquipBillingDay11", c => c.String());
            AddColumn("dbo.Accounts", "OverEquipBillingDay12", c => c.String());
            AddColumn("dbo.Accounts", "OverEquipBillingDay13", c => c.String());
            AddColumn("dbo.Accounts", "OverEquipBillingDay14", c => c.String());
            AddColumn("dbo.Accounts", "DaysDelinquent", c => c.String());
            AddColumn("dbo.Accounts", "EntityType", c => c.String());
            AddColumn("dbo.Accounts", "TimeOutInterval1", c => c.String());
            AddColumn("dbo.Accounts", "ClosingMonth", c => c.String());
            AddColumn("dbo.Accounts", "PayrollHoursToPost", c => c.String());
            // This is the last Boolean added, and like the others it is NOT NULL.
            AddColumn("dbo.Accounts", "SubscribesToEmails", c => c.Boolean(nullable: false));
            AddColumn("dbo.Accounts", "DownloadMessage", c => c.String());
            // Because it is added last, this is the first column Down removes.
            AddColumn("dbo.Accounts", "DownloadError", c => c.String());
        }
        
        /// <summary>
        /// Runs when the database is moved back to a migration earlier than this one. It drops each
        /// column Up added, in exactly reverse order, so the earlier column set is restored.
        /// Dropping a column permanently discards its data. Running Up again brings the columns
        /// back holding NULL, or whatever value the NOT NULL columns receive on creation, not the
        /// values that were lost.
        /// </summary>
        public override void Down()
        {
            // This drop list mirrors Up from the bottom. A column added to Up needs a matching
            // DropColumn here; otherwise a rollback would leave the column behind, and a later Up
            // would fail on the duplicate name.
            DropColumn("dbo.Accounts", "DownloadError");
            DropColumn("dbo.Accounts", "DownloadMessage");
            // Dropping a NOT NULL column needs no value for existing rows, so the Boolean and
            // DateTime columns are dropped with the same call as the strings.
            DropColumn("dbo.Accounts", "SubscribesToEmails");
            DropColumn("dbo.Accounts", "PayrollHoursToPost");
            DropColumn("dbo.Accounts", "ClosingMonth");
            DropColumn("dbo.Accounts", "TimeOutInterval1");
            DropColumn("dbo.Accounts", "EntityType");
            DropColumn("dbo.Accounts", "DaysDelinquent");
            DropColumn("dbo.Accounts", "OverEquipBillingDay14");
            DropColumn("dbo.Accounts", "OverEquipBillingDay13");
            DropColumn("dbo.Accounts", "OverEquipBillingDay12");
            DropColumn("dbo.Accounts", "OverEquipBillingDay11");
            DropColumn("dbo.Accounts", "OverEquipBillingDay10");
            DropColumn("dbo.Accounts", "OverEquipBillingDay9");
            DropColumn("dbo.Accounts", "OverEquipBillingDay8");
            DropColumn("dbo.Accounts", "OverEquipBillingDay7");
            DropColumn("dbo.Accounts", "OverEquipBillingDay6");
            DropColumn("dbo.Accounts", "OverEquipBillingDay5");
            DropColumn("dbo.Accounts", "OverEquipBillingDay4");
            DropColumn("dbo.Accounts", "OverEquipBillingDay3");
            DropColumn("dbo.Accounts", "OverEquipBillingDay2");
            DropColumn("dbo.Accounts", "OverEquipBillingDay1");
            DropColumn("dbo.Accounts", "Address3_Mobile");
            DropColumn("dbo.Accounts", "Address3_Phone3");
            DropColumn("dbo.Accounts", "Address3_Phone2");
            DropColumn("dbo.Accounts", "Address3_FAX");
            DropColumn("dbo.Accounts", "Address3_Attention");
            DropColumn("dbo.Accounts", "Address2_Mobile");
            DropColumn("dbo.Accounts", "Address2_Phone3");
            DropColumn("dbo.Accounts", "Address2_Phone2");
            DropColumn("dbo.Accounts", "Address2_FAX");
            DropColumn("dbo.Accounts", "Address2_Attention");
            DropColumn("dbo.Accounts", "Address1_Mobile");
            DropColumn("dbo.Accounts", "Address1_Phone3");
            DropColumn("dbo.Accounts", "Address1_Attention");
            DropColumn("dbo.Accounts", "RiskManagement_SHComments");
            DropColumn("dbo.Accounts", "RiskManagement_ACAFormsMiscComments");
            DropColumn("dbo.Accounts", "RiskManagement_SHCertJobSite");
            DropColumn("dbo.Accounts", "RiskManagement_SHEquipInspDate");
            DropColumn("dbo.Accounts", "RiskManagement_SHQualifiedInsCheckdate");
            DropColumn("dbo.Accounts", "InsuranceCheckDate");
            DropColumn("dbo.Accounts", "MedicalCertCompletionDate");
            DropColumn("dbo.Accounts", "Source");
            DropColumn("dbo.Accounts", "Resume");
            DropColumn("dbo.Accounts", "Notes3");
            DropColumn("dbo.Accounts", "Notes2");
            DropColumn("dbo.Accounts", "DateLastWorked");
            DropColumn("dbo.Accounts", "ExceptionStatus");
            DropColumn("dbo.Accounts", "LicenseExpiresDate");
            DropColumn("dbo.Accounts", "LicenseState");
            DropColumn("dbo.Accounts", "LicenseNumber");
            DropColumn("dbo.Accounts", "PlaceOfBirth");
            DropColumn("dbo.Accounts", "SeattleTax");
            DropColumn("dbo.Accounts", "DateExpires");
            DropColumn("dbo.Accounts", "TitleID");
            DropColumn("dbo.Accounts", "UserName");
            DropColumn("dbo.Accounts", "BidStatus");
            DropColumn("dbo.Accounts", "BillingClassID");
            DropColumn("dbo.Accounts", "PayrollTypeID");
            DropColumn("dbo.Accounts", "PayGrade");
            DropColumn("dbo.Accounts", "TaxTable");
            DropColumn("dbo.Accounts", "FilingStatus");
            DropColumn("dbo.Accounts", "QuantityPriceDecimal");
            DropColumn("dbo.Accounts", "AllocateRevenueByEmployee");
            DropColumn("dbo.Accounts", "UseHoursSunday");
            DropColumn("dbo.Accounts", "UseHoursSaturday");
            DropColumn("dbo.Accounts", "UseHoursFriday");
            DropColumn("dbo.Accounts", "HoursSaturday");
            DropColumn("dbo.Accounts", "HoursFriday");
            DropColumn("dbo.Accounts", "HoursThursday");
            DropColumn("dbo.Accounts", "HoursWednesday");
            DropColumn("dbo.Accounts", "HoursTuesday");
            DropColumn("dbo.Accounts", "HoursMonday");
            DropColumn("dbo.Accounts", "HoursSunday");
            DropColumn("dbo.Accounts", "DaysContract");
            DropColumn("dbo.Accounts", "Holidays");
            DropColumn("dbo.Accounts", "HomeEquipment");
            DropColumn("dbo.Accounts", "LastPaymentAmount");
            // LastPaymentDate is a non-nullable DateTime and LastPaymentAmount is text. They are
            // dropped next to each other because they were added next to each other.
            DropColumn("dbo.Accounts", "LastPaymentDate");
            DropColumn("dbo.Accounts", "SUTAStateNumber");
            DropColumn("dbo.Accounts", "SUTASegmentID");
            DropColumn("dbo.Accounts", "WSIBExpCode");
            DropColumn("dbo.Accounts", "WSIBGradeClass");
            DropColumn("dbo.Accounts", "WSIBUnionCode");
            DropColumn("dbo.Accounts", "WSIBAssignmentCode");
            DropColumn("dbo.Accounts", "WSIBClassCode");
            DropColumn("dbo.Accounts", "WorkersCompAmtOrRate");
            DropColumn("dbo.Accounts", "WorkersCompState");
            DropColumn("dbo.Accounts", "WorkersCompCode");
            DropColumn("dbo.Accounts", "WorkersCompCategory");
            DropColumn("dbo.Accounts", "EmpType");
            DropColumn("dbo.Accounts", "EmployeeUnionCode");
            DropColumn("dbo.Accounts", "LaborDistribution");
            DropColumn("dbo.Accounts", "OverDistribution");
            DropColumn("dbo.Accounts", "OverCalculation");
            DropColumn("dbo.Accounts", "IncludeEquipmentHours");
            DropColumn("dbo.Accounts", "DaysThroughNextBilling");
            DropColumn("dbo.Accounts", "BillingDate");
            DropColumn("dbo.Accounts", "FreqBilling");
            DropColumn("dbo.Accounts", "BenefitRate");
            DropColumn("dbo.Accounts", "MinUnit");
            DropColumn("dbo.Accounts", "ClosingDate");
            DropColumn("dbo.Accounts", "LiabilityCode");
            DropColumn("dbo.Accounts", "ExceptionalClaim");
            DropColumn("dbo.Accounts", "AmountOver");
            DropColumn("dbo.Accounts", "UnitsOver");
            DropColumn("dbo.Accounts", "TotalInsurance");
            DropColumn("dbo.Accounts", "MinInsurance");
            DropColumn("dbo.Accounts", "PercentDeduct");
            DropColumn("dbo.Accounts", "StandardDeduct");
            DropColumn("dbo.Accounts", "UserDefined8");
            DropColumn("dbo.Accounts", "UserDefined7");
            DropColumn("dbo.Accounts", "UserDefined6");
            DropColumn("dbo.Accounts", "UserDefined5");
            DropColumn("dbo.Accounts", "UserDefined4");
            DropColumn("dbo.Accounts", "UserDefined3");
            DropColumn("dbo.Accounts", "UserDefined2");
            DropColumn("dbo.Accounts", "UserDefined1");
            DropColumn("dbo.Accounts", "ETCI");
            DropColumn("dbo.Accounts", "TotalHours");
            DropColumn("dbo.Accounts", "Rate5");
            DropColumn("dbo.Accounts", "Rate4");
            DropColumn("dbo.Accounts", "Rate3");
            DropColumn("dbo.Accounts", "Rate2");
            DropColumn("dbo.Accounts", "Rate1");
            DropColumn("dbo.Accounts", "LaborUnit");
            DropColumn("dbo.Accounts", "LaborRate");
            DropColumn("dbo.Accounts", "LaborHours");
            DropColumn("dbo.Accounts", "ReHired");
            DropColumn("dbo.Accounts", "Terminated");
            DropColumn("dbo.Accounts", "Hired");
            // Updated is the first DateTime column in Up, so it is among the last columns removed
            // here, just before the first four strings.
            DropColumn("dbo.Accounts", "Updated");
            DropColumn("dbo.Accounts", "Notes");
            DropColumn("dbo.Accounts", "GLAccessCode");
            DropColumn("dbo.Accounts", "ClassifyAs");
            DropColumn("dbo.Accounts", "AccountNumber");
            DropColumn("dbo.Accounts", "DirectDepositAccountNo");
            DropColumn("dbo.Accounts", "DirectDepositBankNo");
            DropColumn("dbo.Accounts", "State3Exemptions");
            DropColumn("dbo.Accounts", "State3FilingStatus");
            DropColumn("dbo.Accounts", "State3TaxTable");
            DropColumn("dbo.Accounts", "State2Exemptions");
            DropColumn("dbo.Accounts", "State2FilingStatus");
            DropColumn("dbo.Accounts", "State2TaxTable");
            DropColumn("dbo.Accounts", "StateExemptions");
            DropColumn("dbo.Accounts", "StateFilingStatus");
            DropColumn("dbo.Accounts", "StateTaxTable");
            DropColumn("dbo.Accounts", "FederalExemptions");
            DropColumn("dbo.Accounts", "FederalFilingStatus");
            DropColumn("dbo.Accounts", "BirthDate");
            // This final drop undoes the first AddColumn in Up. After it runs, dbo.Accounts has
            // none of the columns this migration introduced.
            DropColumn("dbo.Accounts", "CreateStage");
        }
    }
}
