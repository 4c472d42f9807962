/*
 * Creates three tables in the contractor schema when applied and drops them again when rolled
 * back. Up builds two wide tables keyed by a supplied integer NoLink, plus a summary table keyed
 * by an identity Id. Down removes the same three tables in the reverse order of their creation.
 * The migration defines no foreign keys or indexes beyond the three primary keys. Repeated columns
 * such as CommitmentNo, JobKey and VendorKey are therefore not tied together by any constraint,
 * and keeping them consistent is left to whatever writes the rows.
 */
namespace PriviNia.Partners.Sage100Contractor.Migrations
{
    using System;
    using System.Data.Entity.Migrations;

    /// <summary>
    /// Migration class to setup Commitments
    /// </summary>
    public partial class Commitments : DbMigration
    {
        /// <summary>
        /// Populates the fields with migration values
        /// </summary>
        public override void Up()
        {
            // NoLink is the primary key but is declared without identity, so every insert must
            // supply its own unique value; a duplicate NoLink fails the insert. Strings marked
            // unicode: false become non-Unicode columns capped at the given length. For example,
            // CommitmentNo holds at most 22 single-byte characters. The decimals at precision 29,
            // scale 10 allow 19 digits before the point and 10 after. The transaction-style dates
            // use precision 0, which stores no fractional seconds, while TransactionDate,
            // DateUpdated and DateCreated use precision 3 and keep milliseconds. UnitQty is a
            // Double here rather than a decimal. Columns without nullable: false default to
            // nullable, so JEDate and JEDateApplied are among the few required dates. AuditingData
            // has no max length and so is unbounded. RowPointer is a required Guid with no default
            // set in this migration.
            CreateTable(
                "contractor.tbGLCommitment",
                            c => new
                            {
                                NoLink = c.Int(nullable: false),
                                CommitmentNo = c.String(maxLength: 22, unicode: false),
                                TransType = c.String(maxLength: 1, unicode: false),
                                TransDate = c.DateTime(precision: 0),
                                LinkKey = c.String(maxLength: 15, unicode: false),
                                JobKey = c.String(maxLength: 15, unicode: false),
                                CostCodeKey = c.String(maxLength: 39, unicode: false),
                                TransRefNo = c.String(maxLength: 90, unicode: false),
                                TransDesc = c.String(maxLength: 60, unicode: false),
                                UnitQty = c.Double(),
                                UnitCost = c.Decimal(precision: 29, scale: 10),
                                TransUnitCost = c.Decimal(precision: 29, scale: 10),
                                TransAmt = c.Decimal(precision: 29, scale: 10),
                                TransTaxable = c.Short(nullable: false),
                                TaxAmt = c.Decimal(precision: 29, scale: 10),
                                TransCurrExch = c.Decimal(precision: 29, scale: 10),
                                TransCurrKey = c.String(maxLength: 12, unicode: false),
                                HomeCurrKey = c.String(maxLength: 12, unicode: false),
                                HomeCurrAmt = c.Decimal(precision: 29, scale: 10),
                                AddonExchange = c.Decimal(precision: 29, scale: 10),
                                AddonCurrKey = c.String(maxLength: 12, unicode: false),
                                TrackingCode = c.String(maxLength: 15, unicode: false),
                                LaborClass = c.String(maxLength: 15, unicode: false),
                                Widget = c.String(maxLength: 15, unicode: false),
                                GLPostDate = c.DateTime(precision: 0),
                                GLGroupNo = c.Int(nullable: false),
                                PartKey = c.String(maxLength: 30, unicode: false),
                                UMMCost = c.Decimal(precision: 29, scale: 10),
                                UMMAmount = c.Decimal(precision: 29, scale: 10),
                                UnitOfMeasure = c.String(maxLength: 16, unicode: false),
                                JECostType = c.String(maxLength: 1, unicode: false),
                                JEDocument = c.Short(nullable: false),
                                JEInvLine = c.Int(nullable: false),
                                JEDate = c.DateTime(nullable: false, precision: 0),
                                JEDateApplied = c.DateTime(nullable: false, precision: 0),
                                ExtService = c.DateTime(precision: 0),
                                ExtDateAck = c.DateTime(precision: 0),
                                VendorKey = c.String(maxLength: 12, unicode: false),
                                LineItemKey = c.String(maxLength: 40, unicode: false),
                                BillingAmt = c.Decimal(precision: 29, scale: 10),
                                BillingTax = c.Decimal(precision: 29, scale: 10),
                                ExtPrice = c.Decimal(precision: 29, scale: 10),
                                ExtCost = c.Decimal(precision: 29, scale: 10),
                                ExtAckNo = c.Int(nullable: false),
                                ExtSchedNo = c.Int(nullable: false),
                                ExtHdrAdd1 = c.Int(nullable: false),
                                ExtHdrAdd2 = c.Int(nullable: false),
                                ExtFooterAdd1 = c.Int(nullable: false),
                                ExtFooterAdd2 = c.Int(nullable: false),
                                ExtShipAdd1 = c.Int(nullable: false),
                                ExtShipAdd2 = c.Int(nullable: false),
                                ARLine = c.Int(nullable: false),
                                JcInvoiceSplitNo = c.Int(nullable: false),
                                IMDocType = c.String(maxLength: 1, unicode: false),
                                IMDocNo = c.Int(nullable: false),
                                IMLineNo = c.Int(nullable: false),
                                TransactionDate = c.DateTime(nullable: false, precision: 3),
                                DateUpdated = c.DateTime(nullable: false, precision: 3),
                                DateCreated = c.DateTime(nullable: false, precision: 3),
                                IsAPDistribution = c.Boolean(nullable: false),
                                AuditingData = c.String(),
                                DeleteFlag = c.Boolean(nullable: false),
                                CreatedBy = c.String(maxLength: 255, unicode: false),
                                ModifiedBy = c.String(maxLength: 255, unicode: false),
                                RowPointer = c.Guid(nullable: false),
                            })
                            .PrimaryKey(t => t.NoLink);

            // Like tbGLCommitment, this table is keyed by a caller-supplied NoLink with no
            // identity, and shares many column names and sizes with it, such as CommitmentNo at 22
            // and CostCodeKey at 39. Unlike that table, UnitQty here is a decimal (29, 10), not a
            // Double. TransPercentPosted is required while TransPercentComp stays nullable. The
            // AutoSourcePayroll columns are all required, so a row must provide a year, a period
            // end date and four numbers even when they carry no meaning for it. RecordCreatedBy
            // omits unicode: false, so it is a Unicode column of up to 128 characters, unlike the
            // other strings. RecordDate and RecordCreated are explicitly nullable. UpdateCounter
            // is a required integer with no default in this migration.
            CreateTable(
                "contractor.tbJCCommitment",
                            c => new
                            {
                                NoLink = c.Int(nullable: false),
                                CommitmentNo = c.String(maxLength: 22, unicode: false),
                                LinkKey = c.String(maxLength: 15, unicode: false),
                                JobKey = c.String(maxLength: 15, unicode: false),
                                CostCodeKey = c.String(maxLength: 39, unicode: false),
                                Description = c.String(maxLength: 60, unicode: false),
                                UnitQty = c.Decimal(precision: 29, scale: 10),
                                UnitCost = c.Decimal(precision: 29, scale: 10),
                                GLCurrKey = c.String(maxLength: 12, unicode: false),
                                HomeCurrKey = c.String(maxLength: 12, unicode: false),
                                TransCurExchRate = c.Decimal(precision: 29, scale: 10),
                                TransAmt = c.Decimal(precision: 29, scale: 10),
                                TransTax = c.Decimal(precision: 29, scale: 10),
                                TransCost = c.Decimal(precision: 29, scale: 10),
                                TransCostPosted = c.Decimal(precision: 29, scale: 10),
                                TransTaxPosted = c.Decimal(precision: 29, scale: 10),
                                TransCostVar = c.Decimal(precision: 29, scale: 10),
                                TrackingCode = c.String(maxLength: 15, unicode: false),
                                LaborClass = c.String(maxLength: 15, unicode: false),
                                Widget = c.String(maxLength: 15, unicode: false),
                                TransPercentComp = c.Decimal(precision: 29, scale: 10),
                                TransPercentPosted = c.Decimal(nullable: false, precision: 29, scale: 10),
                                IsAutoCreated = c.Boolean(nullable: false),
                                TimeCardDetail = c.Int(nullable: false),
                                AutoSourceNo = c.Int(nullable: false),
                                AddonCurrKey = c.String(maxLength: 12, unicode: false),
                                AddonExchRate = c.Decimal(precision: 29, scale: 10),
                                AddonCost = c.Decimal(precision: 29, scale: 10),
                                AddonCurrError = c.Short(nullable: false),
                                IsDeletedFromBillingRecall = c.Boolean(nullable: false),
                                IsUpgradedToBillingGrpRet = c.Boolean(nullable: false),
                                TransAmtPosted = c.Decimal(precision: 29, scale: 10),
                                AutoSourcePayrollYear = c.Short(nullable: false),
                                AutoSourcePayrollPeriodEndDate = c.DateTime(nullable: false, precision: 3),
                                AutoSourcePayrollPeriodNo = c.Int(nullable: false),
                                AutoSourcePayrollDetailNo = c.Int(nullable: false),
                                AutoSourcePayrollJournalNo = c.Int(nullable: false),
                                AutoSourcePayrollHistoryNo = c.Int(nullable: false),
                                TransactionDate = c.DateTime(nullable: false, precision: 3),
                                DateUpdated = c.DateTime(nullable: false, precision: 3),
                                DateCreated = c.DateTime(nullable: false, precision: 3),
                                AuditingData = c.String(),
                                DeleteFlag = c.Boolean(nullable: false),
                                CreatedBy = c.String(maxLength: 255, unicode: false),
                                ModifiedBy = c.String(maxLength: 255, unicode: false),
                                RowPointer = c.Guid(nullable: false),
                                NoteExistsFlag = c.Boolean(nullable: false),
                                RecordDate = c.DateTime(nullable: true, precision: 3),
                                RecordCreated = c.DateTime(nullable: true, precision: 3),
                                RecordCreatedBy = c.String(maxLength: 128),
                                UpdateCounter = c.Int(nullable: false)
                            })
                            .PrimaryKey(t => t.NoLink);

            // The Id key is an identity column, so the database assigns it on insert and callers
            // must not supply it. Most strings have no length limit, and only CreatedBy is capped,
            // at 128 Unicode characters. The money columns use decimal (18, 2), which holds up to
            // 16 integer digits and rounds to cents. For example, a total of 1234.567 is stored as
            // 1234.57 under the database's rounding. OriginalAmount through RetentionAmount are
            // required, while BalanceAmount is nullable. SourceNoLink is a required integer, but
            // this migration gives it no foreign key to either NoLink table. The DateTime columns
            // have no precision given, so they take the provider's default.
            CreateTable(
                "contractor.Commitments",
                            c => new
                            {
                                Id = c.Int(nullable: false, identity: true),
                                CommitmentNo = c.String(),
                                Description = c.String(),
                                CommitmentDate = c.DateTime(),
                                VendorKey = c.String(),
                                RetentionRate = c.Double(),
                                JobKey = c.String(),
                                PhaseKey = c.String(),
                                Status = c.Short(nullable: false),
                                ScheduledStart = c.DateTime(),
                                ScheduledFinish = c.DateTime(),
                                ActualFinish = c.DateTime(),
                                ContactName = c.String(),
                                ContractNo = c.String(),
                                CommitmentType = c.Short(),
                                LineCount = c.Int(nullable: false),
                                Address1 = c.String(),
                                Address2 = c.String(),
                                City = c.String(),
                                State = c.String(),
                                PostalCode = c.String(),
                                Phone = c.String(),
                                Fax = c.String(),
                                OriginalAmount = c.Decimal(nullable: false, precision: 18, scale: 2),
                                ApprovedChanges = c.Decimal(nullable: false, precision: 18, scale: 2),
                                PendingChanges = c.Decimal(nullable: false, precision: 18, scale: 2),
                                CommitmentTotal = c.Decimal(nullable: false, precision: 18, scale: 2),
                                InvoicedAmount = c.Decimal(nullable: false, precision: 18, scale: 2),
                                PaidAmount = c.Decimal(nullable: false, precision: 18, scale: 2),
                                RetentionAmount = c.Decimal(nullable: false, precision: 18, scale: 2),
                                ClosedDate = c.DateTime(),
                                IsTaxable = c.Short(nullable: false),
                                IsSubcontract = c.Short(nullable: false),
                                Notes = c.String(),
                                BalanceAmount = c.Decimal(precision: 18, scale: 2),
                                SourceNoLink = c.Int(nullable: false),
                                LedgerAccount = c.Int(),
                                SubAccount = c.Int(),
                                CostType = c.Int(),
                                TaxDistrict = c.Int(),
                                UpdateCounter = c.Int(nullable: false),
                                DateCreated = c.DateTime(nullable: false),
                                DateUpdated = c.DateTime(nullable: false),
                                SyncStatus = c.Int(),
                                CreatedBy = c.String(maxLength: 128),
                                DeleteFlag = c.Boolean(nullable: false),
                                ModifiedBy = c.String(),
                                AuditingData = c.String(),
                            })
                            .PrimaryKey(t => t.Id);

        }
        
        /// <summary>
        /// Removes any of the migration values
        /// </summary>
        public override void Down()
        {
            // Dropping a table discards all of its rows, so rolling back past this migration loses
            // every stored commitment.
            DropTable("contractor.Commitments");
            // The drops run in the reverse order of the creates in Up. No foreign keys link these
            // tables, so the order is not forced by constraints.
            DropTable("contractor.tbJCCommitment");
            // tbGLCommitment is dropped last because it was the first table Up created. After this
            // call, none of the three tables remain.
            DropTable("contractor.tbGLCommitment");
        }
    }
}
