/*
 * Reads accounts-payable invoice distribution rows from the APM_MASTER__DISTRIBUTION table and
 * yields each one to the Sage300DataReaderBase pipeline as a JToken. GetSage300Objects opens a
 * connection and runs the query built by GetSqlString through Dapper. It materialises each row as
 * a DistributionsInvoiceLineItem and re-serialises it to JSON. The line item given to the
 * constructor acts as a filter: with a non-blank Invoice the query narrows to one
 * Vendor/Invoice/Dist_Seq key, and otherwise every row of the table comes back. The aliases in
 * SqlString turn the table's underscore column names into the property names Dapper fills.
 */
using System.Collections.Generic;
using Dapper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.invoice_batches.@add;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.invoices
{
    public class DistributionsInvoiceLineItemDataReader : Sage300DataReaderBase
    {
        /// <summary>
        /// This is the optional filter. It is null when the reader is built with the
        /// single-argument constructor, and it is only read after construction.
        /// </summary>
        private readonly DistributionsInvoiceLineItem _distributionsInvoiceLineItem;

        /// <summary>
        /// Leaves the filter null, so GetSage300Objects queries the whole distribution table.
        /// </summary>
        public DistributionsInvoiceLineItemDataReader(Sage300SystemConfig systemConfig) : base(systemConfig)
        {
        }

        public DistributionsInvoiceLineItemDataReader(Sage300SystemConfig systemConfig, DistributionsInvoiceLineItem distributionsInvoiceLineItem) : base(systemConfig)
        {
            _distributionsInvoiceLineItem = distributionsInvoiceLineItem;
        }

        /// <summary>
        /// These three properties together identify one distribution line. Vendor and Invoice alone
        /// would treat all lines of an invoice as one.
        /// </summary>
        protected override IEnumerable<string> UniqueProperties
        {
            get { return new[] { "Vendor", "Invoice", "Dist_Seq" }; }
        }

        /// <summary>
        /// As an iterator, nothing runs, not even opening the connection, until the caller starts
        /// enumerating. The connection is closed when enumeration ends or the enumerator is
        /// disposed, and each new enumeration runs the query again.
        /// </summary>
        protected override IEnumerable<JToken> GetSage300Objects()
        {
            using (var conn = GetOpenConnection())
            {
                // Dapper's Query buffers by default, so all matching rows are read into memory
                // before the first one is yielded. The WHERE placeholders are bare ODBC "?" marks
                // bound by position, so the member order Vendor, Invoice, DistSeq here must match
                // the column order in GetSqlString. When the SQL has no WHERE clause, these values
                // are not referred to.
                var invoiceLineItems = conn.Query<DistributionsInvoiceLineItem>(
                    GetSqlString(_distributionsInvoiceLineItem),
                    new
                    {
                        Vendor = _distributionsInvoiceLineItem?.Vendor,
                        Invoice = _distributionsInvoiceLineItem?.Invoice,
                        DistSeq = _distributionsInvoiceLineItem?.DistSeq
                    });

                foreach (var invoiceLineItem in invoiceLineItems)
                {
                    // The row is round-tripped through a JSON string, so the token carries
                    // whatever names and formats the JSON serialization of
                    // DistributionsInvoiceLineItem gives it.
                    var match = JToken.Parse(JsonConvert.SerializeObject(invoiceLineItem));
                    yield return match;
                }
            };
        }

        /// <summary>
        /// Builds the statement from SqlString and appends the three-key WHERE clause only when the
        /// filter's Invoice is non-blank. A null argument (the default), or an Invoice of "" or "
        /// ", gives the unfiltered SELECT. For an Invoice of "1001", the result ends with WHERE
        /// Vendor=? AND Invoice=? AND Dist_Seq=?. Only Invoice decides the choice, so a null Vendor
        /// or DistSeq still gets the clause and binds NULL, and since an equality with NULL is
        /// never true, no row is returned.
        /// </summary>
        public static string GetSqlString(DistributionsInvoiceLineItem distributionsInvoiceLineItem = null)
        {
            return $@"{SqlString} 
                {(string.IsNullOrWhiteSpace(distributionsInvoiceLineItem?.Invoice)
                                    ? string.Empty : "WHERE Vendor=? AND Invoice=? AND Dist_Seq=?")}";
        }

        /// <summary>
        /// Each column is aliased to the matching DistributionsInvoiceLineItem property name,
        /// because Dapper fills properties by column name and an underscore name such as Dist_Seq
        /// would not map onto DistSeq. Dapper skips columns whose alias has no matching property.
        /// The literal ends at the FROM clause with no ORDER BY, so row order is whatever the
        /// database returns. GetSqlString separates this text from its WHERE clause with the line
        /// break in its template.
        /// </summary>
        public static string SqlString => @"SELECT [Vendor] [Vendor],
	                                                [Invoice] [Invoice],
	                                                [Dist_Seq] [DistSeq],
	                                                [Description] [Description],
	                                                [Status] [Status],
	                                                [Amount] [Amount],
	                                                [Tax_Group] [TaxGroup],
	                                                [Tax] [Tax],
	                                                [Tax_Liability] [TaxLiability],
	                                                [Discount_Offered] [DiscountOffered],
	                                                [Retainage] [Retainage],
	                                                [Misc_Deduction] [MiscDeduction],
	                                                [Misc_Deduction2_Percent] [MiscDeduction2Percent],
	                                                [Amount_Paid] [AmountPaid],
	                                                [Tax_Paid] [TaxPaid],
	                                                [Tax_Liability_Accounted] [TaxLiabilityAccounted],
	                                                [Discount_Taken] [DiscountTaken],
	                                                [Discount_Lost] [DiscountLost],
	                                                [Retainage_Held] [RetainageHeld],
	                                                [Retainage_Paid] [RetainagePaid],
	                                                [Misc_Deduction_Applied] [MiscDeductionApplied],
	                                                [Misc_Deduction2_Deducted] [MiscDeduction2Deducted],
	                                                [Exempt_1099] [Exempt1099],
	                                                [Authorization] [Authorization],
	                                                [Completed] [Completed],
	                                                [Approved] [Approved],
	                                                [Dist_Code] [DistCode],
	                                                [Expense_Account] [ExpenseAccount],
	                                                [Accounts_Payable_Account] [AccountsPayableAccount],
	                                                [Retainage_Payable_Account] [RetainagePayableAccount],
	                                                [Misc_Deduction_Credit_Acct] [MiscDeductionCreditAcct],
	                                                [Credit_Card_ID] [CreditCardId],
	                                                [Job] [Job],
	                                                [Extra] [Extra],
	                                                [Cost_Code] [CostCode],
	                                                [Category] [Category],
	                                                [Commitment] [Commitment],
	                                                [Commitment_Line_Item] [CommitmentLineItem],
	                                                [Units] [Units],
	                                                [Unit_Cost] [UnitCost],
	                                                [Draw] [Draw],
	                                                [Equipment] [Equipment],
	                                                [EQ_Cost_Code] [EqCostCode],
	                                                [Misc_Entry_1] [MiscEntry1],
	                                                [Misc_Entry_Units_1] [MiscEntryUnits1],
	                                                [Misc_Entry_2] [MiscEntry2],
	                                                [Misc_Entry_Units_2] [MiscEntryUnits2],
	                                                [MeterOdometer] [MeterOdometer],
	                                                [Standard_Item] [StandardItem],
	                                                [PM_Chargeback] [PmChargeback],
	                                                [PM_Property] [PmProperty],
	                                                [PM_Unit] [PmUnit],
	                                                [PM_Lease] [PmLease],
	                                                [PM_Lease_Revision_Num] [PmLeaseRevisionNum],
	                                                [PM_Tenant] [PmTenant],
	                                                [PM_Charge_Type] [PmChargeType],
	                                                [PM_Charge_Date] [PmChargeDate],
	                                                [PM_Item_ID] [PmItemId],
	                                                [PM_Chargeback_Description] [PmChargebackDescription],
	                                                [PM_Markup_Percent] [PmMarkupPercent],
	                                                [PM_Markup_Amount] [PmMarkupAmount],
	                                                [PM_Markup_Charge_Type] [PmMarkupChargeType],
	                                                [Bank_Account] [BankAccount],
	                                                [Joint_Payee] [JointPayee],
	                                                [Secondary_Vendor_Id] [SecondaryVendorId],
	                                                [Allocation_Name] [AllocationName],
	                                                [Onhold_Status] [OnholdStatus],
	                                                [Final_Lien_Waiver] [FinalLienWaiver],
	                                                [Post_Cond_Lien_Waiver_Id] [PostCondLienWaiverId],
	                                                [Post_Uncond_Lien_Wvr_Id] [PostUncondLienWvrId],
	                                                [Sel_Cond_Lien_Waiver_Id] [SelCondLienWaiverId],
	                                                [Sel_Uncond_Lien_Waiver_Id] [SelUncondLienWaiverId],
	                                                [Included_for_Pmt] [IncludedforPmt],
	                                                [Pmt_Amount] [PmtAmount],
	                                                [Pmt_Retainage_to_Pay] [PmtRetainagetoPay],
	                                                [Pmt_Disc_to_Apply] [PmtDisctoApply],
	                                                [Pmt_Retainage_to_Hold] [PmtRetainagetoHold],
	                                                [Pmt_Misc_Deduction_to_Deduct] [PmtMiscDeductiontoDeduct],
	                                                [Default_Payment_Type] [DefaultPaymentType],
	                                                [Upgrade_Flags] [UpgradeFlags],
	                                                [Operator_Stamp] [OperatorStamp],
	                                                [Date_Stamp] [DateStamp],
	                                                [Time_Stamp] [TimeStamp]
	                                           FROM [APM_MASTER__DISTRIBUTION]";
    }
}
