using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.Extensions;
using Velrilin.Attachments.JsonUtilities;
using Velrilin.Attachments.Sage300.ActionProcessors;
using Velrilin.Attachments.Sage300.ActionProcessors.Models;
using Velrilin.Attachments.Sage300.CacheWriters;
using Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.posted_invoices.refresh_cache;
using Velrilin.Core;
using Velrilin.Core.Client;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.posted_invoices
{
    /// <summary>
    /// Full reads come through the protected overrides and filtered reads through the two
    /// IRefreshCacheDataReader methods. Every instance field is readonly and set in the
    /// constructor, so the read methods change no state on the instance.
    /// </summary>
    public class PostedInvoiceDataReader : Sage300DataReaderBase, IRefreshCacheDataReader
    {
        /// <summary>
        /// Holds the same two columns that UniqueProperties lists and that JoinChildren matches on,
        /// with Invoice listed first.
        /// </summary>
        public static readonly string[] PRIMARY_KEY_COLUMNS = 
            new string[]
            {
                "Invoice",
                "Vendor"
            };
        


        public static string InvoiceSelectMaster = @"SELECT [Vendor] [Vendor],
	                                        [Invoice] [Invoice],
	                                        [Description] [Description],
	                                        [Status] [Status],
	                                        [Amount] [Amount],
	                                        [Tax] [Tax],
	                                        [Discount_Offered] [DiscountOffered],
	                                        [Retainage] [Retainage],
	                                        [Misc_Deduction] [MiscDeduction],
	                                        [Amount_Paid] [AmountPaid],
	                                        [Tax_Paid] [TaxPaid],
	                                        [Discount_Taken] [DiscountTaken],
	                                        [Discount_Lost] [DiscountLost],
	                                        [Retainage_Held] [RetainageHeld],
	                                        [Retainage_Paid] [RetainagePaid],
	                                        [Misc_Deduction_Applied] [MiscDeductionApplied],
	                                        [Misc_Deduction2_Deducted] [MiscDeduction2Deducted],
	                                        [Invoice_Date] [InvoiceDate],
	                                        [Date_Received] [DateReceived],
	                                        [Discount_Date] [DiscountDate],
	                                        [Payment_Date] [PaymentDate],
	                                        [Accounting_Date] [AccountingDate],
	                                        [Created_by] [Createdby],
	                                        [Appl_of_Origin] [ApplofOrigin],
	                                        [Batch] [Batch],
	                                        [Batch_Source] [BatchSource],
	                                        [DP_Location] [DPLocation],
	                                        [DP_Map_ID] [DPMapID],
	                                        [Run] [Run],
	                                        [Sequence] [Sequence],
	                                        [Pending_Invoice] [PendingInvoice],
	                                        [Session] [Session],
	                                        [Due_Back_Date] [DueBackDate],
	                                        [Invoice_Code_1] [InvoiceCode1],
	                                        [Invoice_Code_2] [InvoiceCode2],
	                                        [Journal] [Journal],
	                                        [Smry_Payee_Name] [SmryPayeeName],
	                                        [Smry_Payee_Address_1] [SmryPayeeAddress1],
	                                        [Smry_Payee_Address_2] [SmryPayeeAddress2],
	                                        [Smry_Payee_City] [SmryPayeeCity],
	                                        [Smry_Payee_State] [SmryPayeeState],
	                                        [Smry_Payee_ZIP] [SmryPayeeZIP],
	                                        [Onhold_Status] [OnholdStatus],
	                                        [Included_for_Pmt] [IncludedforPmt],
	                                        [Pmt_Amount] [PmtAmount],
	                                        [Pmt_Retainage_to_Pay] [PmtRetainagetoPay],
	                                        [Pmt_Disc_to_Apply] [PmtDisctoApply],
	                                        [Pmt_Retainage_to_Hold] [PmtRetainagetoHold],
	                                        [Pmt_Misc_Deduction_to_Deduct] [PmtMiscDeductiontoDeduct],
	                                        [Payment_Memo] [PaymentMemo],
	                                        [Operator_Stamp] [OperatorStamp],
	                                        [Date_Stamp] [DateStamp],
	                                        [Time_Stamp] [TimeStamp],
	                                        [Invoice_Notes] [InvoiceNotes],
	                                        [Invoice_File_Links] [InvoiceFileLinks]
	                                        FROM [APM_MASTER__INVOICE]
											ORDER BY [Vendor], [Invoice]";
        
        
        /// <summary>
        /// The join to distributions exists so that a commitment filter can select invoices. Each
        /// invoice comes back once, and an invoice with no distribution lines is still returned
        /// unless a commitment filter applies, as in the full read.
        /// </summary>
        public static string InvoiceSelectMasterForRefreshCache = @"SELECT DISTINCT INV.[Vendor] [Vendor],
	                                        INV.[Invoice] [Invoice],
	                                        INV.[Description] [Description],
	                                        INV.[Status] [Status],
	                                        INV.[Amount] [Amount],
	                                        INV.[Tax] [Tax],
	                                        INV.[Discount_Offered] [DiscountOffered],
	                                        INV.[Retainage] [Retainage],
	                                        INV.[Misc_Deduction] [MiscDeduction],
	                                        INV.[Amount_Paid] [AmountPaid],
	                                        INV.[Tax_Paid] [TaxPaid],
	                                        INV.[Discount_Taken] [DiscountTaken],
	                                        INV.[Discount_Lost] [DiscountLost],
	                                        INV.[Retainage_Held] [RetainageHeld],
	                                        INV.[Retainage_Paid] [RetainagePaid],
	                                        INV.[Misc_Deduction_Applied] [MiscDeductionApplied],
	                                        INV.[Misc_Deduction2_Deducted] [MiscDeduction2Deducted],
	                                        INV.[Invoice_Date] [InvoiceDate],
	                                        INV.[Date_Received] [DateReceived],
	                                        INV.[Discount_Date] [DiscountDate],
	                                        INV.[Payment_Date] [PaymentDate],
	                                        INV.[Accounting_Date] [AccountingDate],
	                                        INV.[Created_by] [Createdby],
	                                        INV.[Appl_of_Origin] [ApplofOrigin],
	                                        INV.[Batch] [Batch],
	                                        INV.[Batch_Source] [BatchSource],
	                                        INV.[DP_Location] [DPLocation],
	                                        INV.[DP_Map_ID] [DPMapID],
	                                        INV.[Run] [Run],
	                                        INV.[Sequence] [Sequence],
	                                        INV.[Pending_Invoice] [PendingInvoice],
	                                        INV.[Session] [Session],
	                                        INV.[Due_Back_Date] [DueBackDate],
	                                        INV.[Invoice_Code_1] [InvoiceCode1],
	                                        INV.[Invoice_Code_2] [InvoiceCode2],
	                                        INV.[Journal] [Journal],
	                                        INV.[Smry_Payee_Name] [SmryPayeeName],
	                                        INV.[Smry_Payee_Address_1] [SmryPayeeAddress1],
	                                        INV.[Smry_Payee_Address_2] [SmryPayeeAddress2],
	                                        INV.[Smry_Payee_City] [SmryPayeeCity],
	                                        INV.[Smry_Payee_State] [SmryPayeeState],
	                                        INV.[Smry_Payee_ZIP] [SmryPayeeZIP],
	                                        INV.[Onhold_Status] [OnholdStatus],
	                                        INV.[Included_for_Pmt] [IncludedforPmt],
	                                        INV.[Pmt_Amount] [PmtAmount],
	                                        INV.[Pmt_Retainage_to_Pay] [PmtRetainagetoPay],
	                                        INV.[Pmt_Disc_to_Apply] [PmtDisctoApply],
	                                        INV.[Pmt_Retainage_to_Hold] [PmtRetainagetoHold],
	                                        INV.[Pmt_Misc_Deduction_to_Deduct] [PmtMiscDeductiontoDeduct],
	                                        INV.[Payment_Memo] [PaymentMemo],
	                                        INV.[Operator_Stamp] [OperatorStamp],
	                                        INV.[Date_Stamp] [DateStamp],
	                                        INV.[Time_Stamp] [TimeStamp],
	                                        INV.[Invoice_Notes] [InvoiceNotes],
	                                        INV.[Invoice_File_Links] [InvoiceFileLinks]
	                                        FROM [APM_MASTER__INVOICE] AS INV
											LEFT JOIN [APM_MASTER__DISTRIBUTION] AS DIST ON INV.[Vendor] = DIST.[Vendor] AND INV.[Invoice] = DIST.[Invoice]
                                            /*WHERE*/
											ORDER BY INV.[Vendor], INV.[Invoice]";

        public static string DistributionMasterSelect = @"SELECT DIST.[Vendor] [Vendor],
											DIST.[Invoice] [Invoice],
											DIST.[Dist_Seq] [DistSeq],
											DIST.[Description] [Description],
											DIST.[Status] [Status],
											DIST.[Amount] [Amount],
											DIST.[Tax_Group] [TaxGroup],
											DIST.[Tax] [Tax],
											DIST.[Tax_Liability] [TaxLiability],
											DIST.[Discount_Offered] [DiscountOffered],
											DIST.[Retainage] [Retainage],
											DIST.[Misc_Deduction] [MiscDeduction],
											DIST.[Misc_Deduction2_Percent] [MiscDeduction2Percent],
											DIST.[Amount_Paid] [AmountPaid],
											DIST.[Tax_Paid] [TaxPaid],
											DIST.[Tax_Liability_Accounted] [TaxLiabilityAccounted],
											DIST.[Discount_Taken] [DiscountTaken],
											DIST.[Discount_Lost] [DiscountLost],
											DIST.[Retainage_Held] [RetainageHeld],
											DIST.[Retainage_Paid] [RetainagePaid],
											DIST.[Misc_Deduction_Applied] [MiscDeductionApplied],
											DIST.[Misc_Deduction2_Deducted] [MiscDeduction2Deducted],
											DIST.[Exempt_1099] [Exempt1099],
											DIST.[Authorization] [Authorization],
											DIST.[Completed] [Completed],
											DIST.[Approved] [Approved],
											DIST.[Dist_Code] [DistCode],
											DIST.[Expense_Account] [ExpenseAccount],
											DIST.[Accounts_Payable_Account] [AccountsPayableAccount],
											DIST.[Retainage_Payable_Account] [RetainagePayableAccount],
											DIST.[Misc_Deduction_Credit_Acct] [MiscDeductionCreditAcct],
											DIST.[Credit_Card_ID] [CreditCardID],
											DIST.[Job] [Job],
											DIST.[Extra] [Extra],
											DIST.[Cost_Code] [CostCode],
											DIST.[Category] [Category],
											DIST.[Commitment] [Commitment],
											DIST.[Commitment_Line_Item] [CommitmentLineItem],
											DIST.[Units] [Units],
											DIST.[Unit_Cost] [UnitCost],
											DIST.[Draw] [Draw],
											DIST.[Equipment] [Equipment],
											DIST.[EQ_Cost_Code] [EQCostCode],
											DIST.[Misc_Entry_1] [MiscEntry1],
											DIST.[Misc_Entry_Units_1] [MiscEntryUnits1],
											DIST.[Misc_Entry_2] [MiscEntry2],
											DIST.[Misc_Entry_Units_2] [MiscEntryUnits2],
											DIST.[MeterOdometer] [MeterOdometer],
											DIST.[Standard_Item] [StandardItem],
											DIST.[PM_Chargeback] [PMChargeback],
											DIST.[PM_Property] [PMProperty],
											DIST.[PM_Unit] [PMUnit],
											DIST.[PM_Lease] [PMLease],
											DIST.[PM_Lease_Revision_Num] [PMLeaseRevisionNum],
											DIST.[PM_Tenant] [PMTenant],
											DIST.[PM_Charge_Type] [PMChargeType],
											DIST.[PM_Charge_Date] [PMChargeDate],
											DIST.[PM_Item_ID] [PMItemID],
											DIST.[PM_Chargeback_Description] [PMChargebackDescription],
											DIST.[PM_Markup_Percent] [PMMarkupPercent],
											DIST.[PM_Markup_Amount] [PMMarkupAmount],
											DIST.[PM_Markup_Charge_Type] [PMMarkupChargeType],
											DIST.[Bank_Account] [BankAccount],
											DIST.[Joint_Payee] [JointPayee],
											DIST.[Secondary_Vendor_Id] [SecondaryVendorId],
											DIST.[Allocation_Name] [AllocationName],
											DIST.[Onhold_Status] [OnholdStatus],
											DIST.[Final_Lien_Waiver] [FinalLienWaiver],
											DIST.[Post_Cond_Lien_Waiver_Id] [PostCondLienWaiverId],
											DIST.[Post_Uncond_Lien_Wvr_Id] [PostUncondLienWvrId],
											DIST.[Sel_Cond_Lien_Waiver_Id] [SelCondLienWaiverId],
											DIST.[Sel_Uncond_Lien_Waiver_Id] [SelUncondLienWaiverId],
											DIST.[Included_for_Pmt] [IncludedforPmt],
											DIST.[Pmt_Amount] [PmtAmount],
											DIST.[Pmt_Retainage_to_Pay] [PmtRetainagetoPay],
											DIST.[Pmt_Disc_to_Apply] [PmtDisctoApply],
											DIST.[Pmt_Retainage_to_Hold] [PmtRetainagetoHold],
											DIST.[Pmt_Misc_Deduction_to_Deduct] [PmtMiscDeductiontoDeduct],
											DIST.[Default_Payment_Type] [DefaultPaymentType],
											DIST.[Upgrade_Flags] [UpgradeFlags],
											DIST.[Operator_Stamp] [OperatorStamp],
											DIST.[Date_Stamp] [DateStamp],
											DIST.[Time_Stamp] [TimeStamp],
											DIST.[Row_ID] [RowID],
											DIST.[Row_Version] [RowVersion]
											FROM [APM_MASTER__DISTRIBUTION] AS DIST
											JOIN [APM_MASTER__INVOICE] AS INV ON INV.[Vendor] = DIST.[Vendor] AND INV.[Invoice] = DIST.[Invoice]
                                            /*WHERE*/
											ORDER BY DIST.[Vendor], DIST.[Invoice], DIST.[Dist_Seq]";

        /// <summary>
        /// Used only by GetCacheRecordsAsync to create the named AppNetwork HttpClient. A null
        /// factory makes that method throw.
        /// </summary>
        private readonly IHttpClientFactory _httpClientFactory;
        /// <summary>
        /// Used only by GetCacheRecordsAsync to fetch the cached posted-invoice keys.
        /// </summary>
        private readonly IAppNetworkExplorerClient _appNetworkExplorerClient;
        /// <summary>
        /// Supplies the organization id that scopes the cache query in GetCacheRecordsAsync.
        /// </summary>
        private readonly IOrganizationContext _organizationContext;


        /// <summary>
        /// The system config is passed to the base. The other three dependencies are stored without
        /// checks here, and GetCacheRecordsAsync later checks only the factory for null.
        /// </summary>
        public PostedInvoiceDataReader(
            Sage300SystemConfig systemConfig,
            IHttpClientFactory httpClientFactory,
            IAppNetworkExplorerClient appNetworkExplorerClient,
            IOrganizationContext organizationContext
        ) : base (systemConfig)
        {
            _httpClientFactory = httpClientFactory;
            _appNetworkExplorerClient = appNetworkExplorerClient;
            _organizationContext = organizationContext;
        }

        /// <summary>
        /// Returns the same Invoice and Vendor pair as PRIMARY_KEY_COLUMNS, building a new array on
        /// each access.
        /// </summary>
        protected override IEnumerable<string> UniqueProperties => new[] { "Invoice", "Vendor" };

        /// <summary>
        /// This is an iterator, so nothing runs and no connection opens until the caller starts
        /// enumerating. The connection stays open until enumeration ends or the enumerator is
        /// disposed, so callers should finish or dispose the sequence.
        /// </summary>
        protected override IEnumerable<JToken> GetSage300Objects()
        {

            using (OdbcConnection connection = GetOpenConnection())
            {
                // Passes null where GetObjects passes the refresh input, because these queries
                // contain no ?Name? tokens.
                IEnumerable<JObject> invoicesPosteds = QueryToJObjectEnumerable<PostedInvoice>(InvoiceSelectMaster, null, connection);

                IEnumerable<JObject> distributionPosteds = QueryToJObjectEnumerable<DistributionsPostedInvoiceLineItem>(DistributionMasterSelect, null, connection);

                // Both queries share the one open connection. Yielding inside the using block
                // keeps that connection alive while the joined results are consumed.
                IEnumerable<JObject> invoicePostedJoined = JoinChildren(invoicesPosteds, distributionPosteds);

                
                foreach (JObject invoice in invoicePostedJoined)
                {
                    yield return invoice;
                }
            }
        }

        /// <summary>
        /// Filtered counterpart of GetSage300Objects, also lazy. An input of any other type yields
        /// an empty sequence without opening a connection.
        /// </summary>
        public IEnumerable<JObject> GetObjects(IRefreshCacheInput input)
        {
            if (input is RefreshCachePostedInvoicesInput refreshCacheInput)
            {
                using (OdbcConnection connection = GetOpenConnection())
                {
                    // The clauses collected here are joined with AND, so every filter that is
                    // supplied must hold.
                    List<string> whereClauses = new List<string>();
                    
                    if (!string.IsNullOrEmpty(refreshCacheInput.Invoice))
                    {
                        // The value is not inlined. It is written as a ?Invoice? token named after
                        // the input property, and the input object is passed along with the SQL
                        // below. Because nameof also produces the column name, renaming the
                        // property changes the SQL column name too.
                        whereClauses.Add($" INV.[{nameof(RefreshCachePostedInvoicesInput.Invoice)}] = ?{nameof(RefreshCachePostedInvoicesInput.Invoice)}? ");
                    }

                    if (!string.IsNullOrEmpty(refreshCacheInput.Vendor))
                    {
                        // Same pattern as Invoice: an empty or null Vendor adds no clause, and a
                        // non-empty one adds a ?Vendor? token tied to the property name.
                        whereClauses.Add($" INV.[{nameof(RefreshCachePostedInvoicesInput.Vendor)}] = ?{nameof(RefreshCachePostedInvoicesInput.Vendor)}? ");
                    }

                    // The ?.Any() == true test treats a null list and an empty list alike, so
                    // neither adds a commitment clause.
                    if (refreshCacheInput.Commitments?.Any() == true)
                    {
                        // Commitments are inlined as quoted literals with each single quote
                        // doubled. For example, ["C1","A'B"] becomes DIST.[Commitment] IN
                        // ('C1','A''B').
                        whereClauses.Add($" DIST.[Commitment] IN ({string.Join(",", refreshCacheInput.Commitments.Select(o => $"'{o?.Replace("'", "''")}'"))}) ");
                    }

                    // Worked example: Invoice "100", no Vendor and Commitments ["C1"] give " WHERE
                    // INV.[Invoice] = ?Invoice?  AND  DIST.[Commitment] IN ('C1') ". With no
                    // filters the marker is replaced by nothing, and the read covers every
                    // invoice, like the full read.
                    string whereClause = whereClauses.Any() ? $" WHERE {string.Join(" AND ", whereClauses)}" : string.Empty;

                    IEnumerable<JObject> invoicesPosteds = QueryToJObjectEnumerable<PostedInvoice>(InvoiceSelectMasterForRefreshCache.Replace(@"/*WHERE*/", whereClause), refreshCacheInput, connection);

                    // The same clause filters the distribution query. With a commitment filter,
                    // only lines whose commitment is in the list are nested, not the invoice's
                    // other lines. The Invoice and Vendor conditions work here through the INV
                    // join.
                    IEnumerable<JObject> distributionPosteds = QueryToJObjectEnumerable<DistributionsPostedInvoiceLineItem>(DistributionMasterSelect.Replace(@"/*WHERE*/", whereClause), refreshCacheInput, connection);

                    IEnumerable<JObject> invoicePostedJoined = JoinChildren(invoicesPosteds, distributionPosteds);

                    foreach (JObject invoice in invoicePostedJoined)
                    {
                        yield return invoice;
                    }
                }
            }
        }

        /// <summary>
        /// Reads keys from AppNetwork's cached posted invoices rather than from the database. The
        /// factory null check runs before the type test, so it throws even for an input of another
        /// type; otherwise such an input gets an empty sequence. T is used only for that type test.
        /// </summary>
        public async Task<IEnumerable<IRefreshCacheKey>> GetCacheRecordsAsync<T>(T input) where T : IRefreshCacheInput
        {
            if (_httpClientFactory == null)
            {
                throw new ApplicationException("Can't create AppNetwork client");
            }

            if (input is RefreshCachePostedInvoicesInput refreshCacheInput)
            {
                // The named client is used only to resolve the project data object id below.
                HttpClient appNetworkClient = _httpClientFactory.CreateClient("AppNetwork");

                // Invoice and Vendor become Equal filters on the same property names, mirroring
                // the SQL filters in GetObjects. Commitments are not sent to the explorer; they
                // are applied afterwards in memory.
                List<ExplorerFilter> explorerFilters = new List<ExplorerFilter>();
                if (!String.IsNullOrEmpty(refreshCacheInput.Invoice))
                {
                    explorerFilters.Add(new ExplorerFilter { PropertyName = nameof(refreshCacheInput.Invoice), Operator = "Equal", Value = refreshCacheInput.Invoice });
                }

                if (!String.IsNullOrEmpty(refreshCacheInput.Vendor))
                {
                    explorerFilters.Add(new ExplorerFilter { PropertyName = nameof(refreshCacheInput.Vendor), Operator = "Equal", Value = refreshCacheInput.Vendor });
                }


                // The project data object id is looked up from the path first. The explorer query
                // then runs with the organization id and the filters, so the two calls happen one
                // after the other.
                IEnumerable<PostedInvoicesKey> invoiceKeys = await _appNetworkExplorerClient.GetObjectsFromCacheRecords<PostedInvoicesKey>(_organizationContext.GetOrganizationId(), await appNetworkClient.GetProjectDataObjectId("sage300/ap/1/posted_invoices"), explorerFilters);

                // Keeps a key when any of its commitments appears in the requested list. For
                // example, a request of ["C1","C2"] keeps a key with ["C2","C9"] and drops one
                // with ["C9"]. A null or empty request returns every key found.
                return refreshCacheInput.Commitments?.Any() == true ? invoiceKeys.Where(o => o.Commitments.Any(commitment => refreshCacheInput.Commitments.Contains(commitment))) : invoiceKeys; 

            }

            // Reached only when the input is not a RefreshCachePostedInvoicesInput.
            return Enumerable.Empty<PostedInvoicesKey>();
        }

        /// <summary>
        /// Nests each distribution line under its invoice in a Dist_Line_Items property, matching
        /// on Vendor and Invoice. Those two properties are removed from each line because the
        /// parent invoice already carries them.
        /// </summary>
        private static IEnumerable<JObject> JoinChildren(IEnumerable<JObject> postedInvoices, IEnumerable<JObject> postedInvoiceDetails)
        {
            JsonUtilities.ChildForJoin childForJoinDetails = new JsonUtilities.ChildForJoin
            {
                Child = postedInvoiceDetails,
                ParentPropertyNameToCreate = "Dist_Line_Items",
                ChildPropertiesToRemove = new[] { "Vendor", "Invoice" },
                Match = CacheWriterExtensions.GetJoinEqualityFunction("Vendor", "Invoice")
            };

            return postedInvoices.JoinChildren(childForJoinDetails);
        }
    }

    /// <summary>
    /// The shape read back from the cache by GetCacheRecordsAsync. Invoice and Vendor form the same
    /// key pair used by the reader's queries and join.
    /// </summary>
    public class PostedInvoicesKey : IRefreshCacheKey
    {
        public string Invoice { get; set; }

        public string Vendor { get; set; }
        /// <summary>
        /// Read for each key when the input lists commitments. A key matches if any entry here is
        /// in the requested list.
        /// </summary>
        public IEnumerable<string> Commitments { get; set; }
    }
}
