/*
 * Reads accounts payable data from an accounting database over ODBC with Dapper, and writes back a
 * single column, an invoice's file links. Each public method opens its own connection through the
 * base class's GetOpenConnection and runs one of the static SQL texts at the bottom of the class.
 * Some of those texts are narrowed by a WHERE clause, and the aliased columns are mapped onto
 * model objects by name. Single-record lookups throw ObjectNotFoundException instead of returning
 * null. The list methods are lazy iterators that keep their connection open until enumeration
 * ends. Invoice lookup falls back from API_NEW__INVOICE to APM_MASTER__INVOICE, and vendor reads
 * attach a row of custom fields from a second table.
 */
namespace Velrilin.Attachments.Sage300.DataAccess
{
    using Velrilin.Attachments.Sage300.DataAccess.Extensions;
    using Velrilin.Attachments.Sage300.DataAccess.DatabaseModels;
    using Velrilin.Attachments.Sage300.Extensions;
    using Dapper;
    using Newtonsoft.Json;
    using System.Collections.Generic;
    using System.Data.Entity.Core;
    using System.Data.Odbc;
    using System.Linq;
    using System.Threading.Tasks;

    /// <summary>
    /// Implements ISage300ApOdbcAccessor on top of Sage300OdbcAccessorBase, which supplies
    /// GetOpenConnection. The class declares no instance fields, so calls do not depend on each
    /// other; each opens and disposes its own OdbcConnection.
    /// </summary>
    public class Sage300ApOdbcAccessor : Sage300OdbcAccessorBase, ISage300ApOdbcAccessor
    {
        /// <summary>
        /// The table name already includes its square brackets, so it is passed as-is to
        /// CreateCustomFieldsSelectAllStatement. GetVendors and GetVendor both append " WHERE
        /// [Vendor] = ?" to the statement built from it.
        /// </summary>
        public const string VendorCustomFieldsTableName = "[APM_MASTER__VENDOR_CUSTOM_FIELDS]";

        /// <summary>
        /// Only forwards the connection string to the base class; no connection is opened here, and
        /// each method opens its own when it runs.
        /// </summary>
        public Sage300ApOdbcAccessor(string connectionString) : base(connectionString)
        {
        }

        /// <returns>InvoiceBatch or null</returns>
        public Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.invoice_batches.InvoiceBatch GetInvoiceBatch(string batch, string applicationOfOrigin)
        {
            // Declared outside the using block so the null check below runs after the connection
            // has already been disposed.
            Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.invoice_batches.InvoiceBatch ret;

            using (OdbcConnection connection = GetOpenConnection())
            {
                // The same anonymous object goes to AddWhereValues, which derives the extra SQL
                // appended to BatchSelect, and to Dapper, which takes the parameter values from
                // it. The clause text and the bound values therefore come from one source.
                var parameters = new
                {
                    batch,
                    applicationOfOrigin
                };

                // QueryFirstOrDefault yields the first matching row, or null when nothing matches.
                // Further matching rows are ignored rather than reported, unlike in GetInvoice.
                // Dapper fills InvoiceBatch by the aliases in BatchSelect, e.g. [Batch_Source]
                // arrives as BatchSource.
                ret = connection.QueryFirstOrDefault<Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.invoice_batches.InvoiceBatch>(BatchSelect.AddWhereValues(parameters), parameters);
            }

            // Despite the returns tag, a missing batch never comes back as null: it becomes an
            // ObjectNotFoundException carrying both search values, so callers must catch rather
            // than test for null.
            if (ret == null)
            {
                throw new ObjectNotFoundException("No Batch found matching Batch: " + batch + " ApplicationOfOrigin: " + applicationOfOrigin);
            }

            return ret;
        }

        /// <summary>
        /// Iterator method: no SQL runs until the caller starts enumerating. The connection opened
        /// on the first MoveNext stays open until the loop finishes or the enumerator is disposed,
        /// which a foreach does for you. There is no filter, so every row of API_NEW__Batch is
        /// returned.
        /// </summary>
        public IEnumerable<Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.invoice_batches.InvoiceBatch> GetInvoiceBatches()
        {
            using (OdbcConnection conn = GetOpenConnection())
            {
                // Dapper's Query buffers by default, so the whole result set is read into memory
                // here and the reader is closed before the first batch is yielded.
                IEnumerable<Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.invoice_batches.InvoiceBatch> batches = conn.Query<Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.invoice_batches.InvoiceBatch>(BatchSelect);

                foreach (Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.invoice_batches.InvoiceBatch batch in batches)
                {
                    yield return batch;
                }
            }
        }

        /// <returns>Invoice or null</returns>
        public Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.invoices.Invoice GetInvoice(string invoiceId, string vendor)
        {
            // A list rather than a single object, so the method can count matches and reject
            // duplicates further down.
            List<Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.invoices.Invoice> ret;

            using (OdbcConnection connection = GetOpenConnection())
            {
                var parameters = new
                {
                    invoiceId,
                    vendor
                };

                // First looks in API_NEW__INVOICE through InvoiceSelect; ToList forces the query
                // to run while the connection is still open.
                ret = connection.Query<Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.invoices.Invoice>(InvoiceSelect.AddWhereValues(parameters), parameters).ToList();
                // APM_MASTER__INVOICE is consulted only when the first table returns no row. If
                // API_NEW__INVOICE has a match, the master table is never read, even when it holds
                // the same invoice too.
                if (!ret.Any())
                {
                    // InvoiceSelectMaster has the same column list and aliases as InvoiceSelect,
                    // so its rows map onto the same Invoice type and take the same parameters
                    // object.
                    ret = connection.Query<Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.invoices.Invoice>(InvoiceSelectMaster.AddWhereValues(parameters), parameters).ToList();
                    // HasProcessed is set in code, not read from either table, since neither
                    // select includes it. It is set to true exactly when the rows came from the
                    // master table. For example, an invoice found only in APM_MASTER__INVOICE
                    // comes back with HasProcessed = true, while one found in API_NEW__INVOICE is
                    // returned without this assignment.
                    ret.ForEach(x => x.HasProcessed = true);
                }
            }

            //Somehow both queries returned nothing
            if (!ret.Any())
            {
                throw new ObjectNotFoundException("No invoice found in API_NEW__INVOICE or APM_MASTER__INVOICE matching Invoice: " + invoiceId + " Vendor: " + vendor);
            }

            // More than one match in the table that answered is an error rather than a choice. The
            // count comes from that single table, because results from the two tables are never
            // combined. For example, two API_NEW__INVOICE rows for one invoice and vendor give
            // "More than one (2) invoice...".
            if (ret.Count > 1)
            {
                throw new System.Exception($"More than one ({ret.Count}) invoice was found in API_NEW__INVOICE or APM_MASTER__INVOICE for Invoice: {invoiceId} Vendor: {vendor}");
            }

            // The list now holds exactly one element, so Single cannot throw. As with
            // GetInvoiceBatch, the null named in the returns tag never occurs: a missing invoice
            // throws above.
            return ret.Single();
        }

        /// <summary>
        /// Lazy iterator over every row of API_NEW__INVOICE only. Unlike GetInvoice, it does not
        /// read APM_MASTER__INVOICE and never sets HasProcessed. The connection stays open until
        /// enumeration ends or the enumerator is disposed.
        /// </summary>
        public IEnumerable<Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.invoices.Invoice> GetInvoices()
        {
            using (OdbcConnection conn = GetOpenConnection())
            {
                IEnumerable<Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.invoices.Invoice> invoices = conn.Query<Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.invoices.Invoice>(InvoiceSelect);

                foreach (Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.invoices.Invoice invoice in invoices)
                {
                    yield return invoice;
                }
            }
        }

        /// <summary>
        /// Returns the distribution lines of one invoice from API_NEW__DISTRIBUTION only, with no
        /// fallback to a master table. An invoice that GetInvoice found in APM_MASTER__INVOICE
        /// therefore yields lines here only if the new table also holds them. No matching lines
        /// gives an empty sequence, not an exception. As an iterator, the query waits until
        /// enumeration begins.
        /// </summary>
        public IEnumerable<Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.invoices.DistributionsInvoiceLineItem> GetInvoiceDistributions(string vendor, string invoiceId)
        {
            using (OdbcConnection conn = GetOpenConnection())
            {
                var parameters = new
                {
                    vendor,
                    invoiceId,
                };

                // ToList materializes every row into a list before the first yield, so the loop
                // below walks memory rather than an open reader.
                IEnumerable<Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.invoices.DistributionsInvoiceLineItem> distributions = conn.Query<Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.invoices.DistributionsInvoiceLineItem>(DistributionSelect.AddWhereValues(parameters), parameters).ToList();

                foreach (Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.invoices.DistributionsInvoiceLineItem distribution in distributions)
                {
                    yield return distribution;
                }
            }
        }

        /// <summary>
        /// Writes only the Invoice_File_Links column of the row matched on invoice number and
        /// vendor, in whatever table GetTableName names for this invoice. An update that matches no
        /// row completes without error, because the affected-row count returned by ExecuteAsync is
        /// discarded.
        /// </summary>
        public async Task UpdateInvoiceFileLinks(Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.invoices.Invoice invoice)
        {
            using (OdbcConnection connection = GetOpenConnection())
            {
                // ODBC placeholders are positional, and the members are listed in the same order
                // as the three ? marks in the UPDATE: file links first, then invoice number, then
                // vendor.
                var parameters = new
                {
                    invoice.InvoiceFileLinks,
                    invoice.InvoiceInvoice,
                    invoice.Vendor
                };

                // A table name cannot be a bound parameter, so it goes into the SQL text itself.
                // The brackets are added by the format string below, so the name is used here
                // without brackets of its own.
                string tableName = invoice.GetTableName();

                // Only the three values behind the ? marks are bound; everything else in the
                // statement, including the table name, is fixed text by the time it is sent.
                string Query = $@"UPDATE [{tableName}] SET [Invoice_File_Links] =? WHERE [Invoice] =? AND [Vendor] =?";

                // GetOpenConnection opens the connection synchronously; only the statement runs
                // asynchronously. The using block keeps the connection alive until the awaited
                // call finishes.
                await connection.ExecuteAsync(Query, parameters);
            }
        }

        /// <summary>
        /// Lazy iterator over every vendor in APM_MASTER__VENDOR, each with its custom fields
        /// attached. One extra query runs as each vendor is reached, so n vendors cost n + 1
        /// queries. All of them run on the same connection, which stays open until enumeration
        /// ends.
        /// </summary>
        public IEnumerable<Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.vendors.VendorModel> GetVendors()
        {
            using (OdbcConnection conn = GetOpenConnection())
            {
                // Dapper buffers this query by default, so all vendor rows are read and the reader
                // closed before the loop reuses the same connection for the custom-field queries.
                IEnumerable<Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.vendors.VendorModel> vendors = conn.Query<Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.vendors.VendorModel>(VendorSelect);

                // Built once per enumeration, outside the loop, and handed this open connection;
                // the statement is then reused for every vendor.
                var customFieldsSelect = conn.CreateCustomFieldsSelectAllStatement(VendorCustomFieldsTableName);

                // The single ? is bound by position to the Vendor member of the anonymous object
                // passed below.
                var customFieldsWhereQuery = customFieldsSelect + " WHERE [Vendor] = ?";

                foreach (Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.vendors.VendorModel vendor in vendors)
                {
                    // The untyped QueryFirstOrDefault returns a dynamic row whose members are the
                    // selected column names, or null when the vendor has no custom-fields row, so
                    // CustomFields may be null. Only the first row is used if several match. It is
                    // assigned before the yield, so the caller never sees a vendor whose custom
                    // fields are still unread.
                    vendor.CustomFields = conn.QueryFirstOrDefault(customFieldsWhereQuery, new
                    {
                        vendor.Vendor
                    });

                    yield return vendor;
                }
            }
        }

        /// <summary>
        /// Lazy iterator over every row of GLM_MASTER__ACCOUNT_PREFIX_A. Because
        /// AccountingPeriodSelect is SELECT *, AccountingPeriodFromDb properties are matched to the
        /// table's own column names, with no aliases in between.
        /// </summary>
        public IEnumerable<AccountingPeriodFromDb> GetAccountingPeriods()
        {
            using (OdbcConnection conn = GetOpenConnection())
            {
                IEnumerable<AccountingPeriodFromDb> accountingPeriods = conn.Query<AccountingPeriodFromDb>(AccountingPeriodSelect);

                foreach (AccountingPeriodFromDb accountingPeriod in accountingPeriods)
                {
                    yield return accountingPeriod;
                }
            }
        }

        /// <returns>Vendor data matching a Vendor</returns>
        public Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.vendors.VendorModel GetVendor(string vendor)
        {
            // VendorSelect ends with its FROM clause and has no WHERE, so appending this clause is
            // enough to narrow it to one vendor. The leading space keeps the clause apart from the
            // table name.
            string Query = VendorSelect + " WHERE [Vendor] = ?";
            Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.vendors.VendorModel vendorFromDb;

            // The vendor row is read on its own connection, which is closed again before the
            // custom fields are fetched on a second one.
            using (OdbcConnection conn = GetOpenConnection())
            {
                vendorFromDb = conn.QueryFirstOrDefault<Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.vendors.VendorModel>(Query, new { vendor });
            }

            // A missing vendor throws here, before any custom-field query runs, so the method
            // never returns null.
            if (vendorFromDb == null)
            {
                throw new ObjectNotFoundException("No Vendor for Vendor: " + vendor);
            }

            using (OdbcConnection conn = GetOpenConnection())
            {
                // Rebuilds the custom-fields statement on every call, in the same way GetVendors
                // builds it once per enumeration.
                var vendorCustomFieldsQuery = conn.CreateCustomFieldsSelectAllStatement(VendorCustomFieldsTableName) + " WHERE [Vendor] = ?";

                // Bound with the caller's vendor argument, the same value the first query matched
                // the row on. CustomFields stays null when no custom-fields row exists for that
                // vendor, and only the first row is kept when several exist.
                vendorFromDb.CustomFields = conn.QueryFirstOrDefault(vendorCustomFieldsQuery, new { vendor });
            }

            return vendorFromDb;
        }

        /// <summary>
        /// Checks GLM_MASTER__ACCOUNT for the account. The query returns the Account value when a
        /// row matches, and Dapper gives null when none does.
        /// </summary>
        public bool ExpenseAccountExists(string account)
        {
            string Query = "SELECT Account FROM [GLM_MASTER__ACCOUNT] WHERE [Account] = ?";
            string foundAccount;

            using (OdbcConnection conn = GetOpenConnection())
            {
                // QueryFirstOrDefault<string> reads the first column of the first row, or returns
                // null for no rows. The connection is closed before the result is examined.
                foundAccount = conn.QueryFirstOrDefault<string>(Query, new { account });
            }

            // Both null and an empty string count as absent, so ExpenseAccountExists("") is false
            // even if a row with an empty Account existed.
            return !string.IsNullOrEmpty(foundAccount);
        }

        /// <summary>
        /// Same pattern as ExpenseAccountExists, against TXM_MASTER__TAX_GROUP: true only when a
        /// matching row has a non-empty Tax_Group value.
        /// </summary>
        public bool TaxGroupExists(string taxGroup)
        {
            string Query = "SELECT Tax_Group FROM [TXM_MASTER__TAX_GROUP] WHERE [Tax_Group] = ?";
            string foundTaxGroup;

            using (OdbcConnection conn = GetOpenConnection())
            {
                foundTaxGroup = conn.QueryFirstOrDefault<string>(Query, new { taxGroup });
            }

            return !string.IsNullOrEmpty(foundTaxGroup);
        }

        /// <summary>
        /// A read-only property that returns a constant string. GetVendors uses it alone and
        /// GetVendor appends a WHERE. Each column is aliased to its own name, so Dapper maps them
        /// to VendorModel properties spelled with the same underscores, e.g. Address_1. The batch,
        /// invoice and distribution selects instead strip underscores in their aliases.
        /// </summary>
        public static string VendorSelect
        {
            get
            {
                // The text has no WHERE clause so callers can append one. Dapper fills only
                // VendorModel properties whose names match a column, and columns without a
                // matching property are skipped, so a new column needs a matching property to be
                // read.
                return @"SELECT [Vendor] [Vendor],
	                                                [Name] [Name],
	                                                [Address_1] [Address_1],
	                                                [Address_2] [Address_2],
	                                                [City] [City],
	                                                [State] [State],
	                                                [ZIP] [ZIP],
	                                                [Telephone] [Telephone],
	                                                [Fax_Number] [Fax_Number],
	                                                [Contact_1_Name] [Contact_1_Name],
	                                                [Contact_1_Telephone] [Contact_1_Telephone],
	                                                [Contact_1_Extension] [Contact_1_Extension],
	                                                [Contact_1_Email_Address] [Contact_1_Email_Address],
	                                                [Contact_2_Name] [Contact_2_Name],
	                                                [Contact_2_Telephone] [Contact_2_Telephone],
	                                                [Contact_2_Extension] [Contact_2_Extension],
	                                                [Contact_2_Email_Address] [Contact_2_Email_Address],
	                                                [Type] [Type],
	                                                [Customer_Number] [Customer_Number],
	                                                [Inactive] [Inactive],
	                                                [Discount_Percent] [Discount_Percent],
	                                                [Discount_Days] [Discount_Days],
	                                                [Payment_Days] [Payment_Days],
	                                                [Pmt_Days_Type] [Pmt_Days_Type],
	                                                [Misc_Deduction_Rate] [Misc_Deduction_Rate],
	                                                [Misc_Deduction2_Rate] [Misc_Deduction2_Rate],
	                                                [Default_Payment_Type] [Default_Payment_Type],
	                                                [Expense_Account] [Expense_Account],
	                                                [Credit_Card_Payable] [Credit_Card_Payable],
	                                                [Cost_Code] [Cost_Code],
	                                                [Category] [Category],
	                                                [Vendor_Tax_Group] [Vendor_Tax_Group],
	                                                [Prefilled_Tax_Amount] [Prefilled_Tax_Amount],
	                                                [Invoice_Code_1_Default] [Invoice_Code_1_Default],
	                                                [Invoice_Code_2_Default] [Invoice_Code_2_Default],
	                                                [Dist_Code_Default] [Dist_Code_Default],
	                                                [Check_Stub_Detail] [Check_Stub_Detail],
	                                                [One_Invoice_per_Check] [One_Invoice_per_Check],
	                                                [Bank_ID] [Bank_ID],
	                                                [Bank_Account] [Bank_Account],
	                                                [Account_Type] [Account_Type],
	                                                [Prenote_Only] [Prenote_Only],
	                                                [Prenote_Date] [Prenote_Date],
	                                                [Title_of_Account] [Title_of_Account],
	                                                [Payment_Reference] [Payment_Reference],
	                                                [Receives_Form_1099] [Receives_Form_1099],
	                                                [Recipient_ID] [Recipient_ID],
	                                                [Recipient_Tax_ID_Name] [Recipient_Tax_ID_Name],
	                                                [Second_TIN_Notice] [Second_TIN_Notice],
	                                                [Form_Type_1099] [Form_Type_1099],
	                                                [Gross_proceeds_to_atty] [Gross_proceeds_to_atty],
	                                                [Gross_revenue] [Gross_revenue],
	                                                [Amt_Paid_This_Yr_1099] [Amt_Paid_This_Yr_1099],
	                                                [Misc_Deduction2_Amt_Deducted_This_Yr] [Misc_Deduction2_Amt_Deducted_This_Yr],
	                                                [Amt_Paid_Last_Yr_1099] [Amt_Paid_Last_Yr_1099],
	                                                [Misc_Deduction2_Amt_Deducted_Last_Yr] [Misc_Deduction2_Amt_Deducted_Last_Yr],
	                                                [Amt_Paid_Next_Yr_1099] [Amt_Paid_Next_Yr_1099],
	                                                [Misc_Deduction2_Amt_Deducted_Next_Yr] [Misc_Deduction2_Amt_Deducted_Next_Yr],
	                                                [Receives_Form_T5018] [Receives_Form_T5018],
	                                                [Recipient_Type] [Recipient_Type],
	                                                [Business_Name_Line_1] [Business_Name_Line_1],
	                                                [Business_Name_Line_2] [Business_Name_Line_2],
	                                                [First_Name] [First_Name],
	                                                [Middle_Initial] [Middle_Initial],
	                                                [Last_Name] [Last_Name],
	                                                [Recipient_Account_Number] [Recipient_Account_Number],
	                                                [Social_Insurance_Number] [Social_Insurance_Number],
	                                                [Outstndg_Amount] [Outstndg_Amount],
	                                                [Outstndg_Discount] [Outstndg_Discount],
	                                                [Retainage_Being_Held] [Retainage_Being_Held],
	                                                [Misc_Deduction_Withheld] [Misc_Deduction_Withheld],
	                                                [Open_Payments_by_CC] [Open_Payments_by_CC],
	                                                [Last_Auto_Number_Used] [Last_Auto_Number_Used],
	                                                [Last_Invoice] [Last_Invoice],
	                                                [Last_Inv_Date] [Last_Inv_Date],
	                                                [Last_Inv_Amount] [Last_Inv_Amount],
	                                                [Last_Check_Bank_Acct] [Last_Check_Bank_Acct],
	                                                [Last_Check] [Last_Check],
	                                                [Last_Check_Date] [Last_Check_Date],
	                                                [Last_Check_Amount] [Last_Check_Amount],
	                                                [YTD_Amount] [YTD_Amount],
	                                                [YTD_Discount_Offered] [YTD_Discount_Offered],
	                                                [YTD_Discount_Taken] [YTD_Discount_Taken],
	                                                [YTD_Discount_Lost] [YTD_Discount_Lost],
	                                                [YTD_Misc_Deduction] [YTD_Misc_Deduction],
	                                                [YTD_Paid] [YTD_Paid],
	                                                [Last_Yr_Amount] [Last_Yr_Amount],
	                                                [Last_Yr_Disc_Ofrd] [Last_Yr_Disc_Ofrd],
	                                                [Last_Yr_Disc_Takn] [Last_Yr_Disc_Takn],
	                                                [Last_Yr_Disc_Lost] [Last_Yr_Disc_Lost],
	                                                [Last_Yr_Misc_Deduction] [Last_Yr_Misc_Deduction],
	                                                [Last_Yr_Amt_Paid] [Last_Yr_Amt_Paid],
	                                                [Next_Yr_Amount] [Next_Yr_Amount],
	                                                [Next_Yr_Disc_Ofrd] [Next_Yr_Disc_Ofrd],
	                                                [Next_Yr_Disc_Takn] [Next_Yr_Disc_Takn],
	                                                [Next_Yr_Disc_Lost] [Next_Yr_Disc_Lost],
	                                                [Next_Yr_Misc_Deduction] [Next_Yr_Misc_Deduction],
	                                                [Next_Yr_Amt_Paid] [Next_Yr_Amt_Paid],
	                                                [Receives_Lien_Waiver] [Receives_Lien_Waiver],
	                                                [Gen_Liab_Ins_Proof_Req] [Gen_Liab_Ins_Proof_Req],
	                                                [GL_Ins_Require_per_Commitment] [GL_Ins_Require_per_Commitment],
	                                                [GL_Ins_Company] [GL_Ins_Company],
	                                                [GL_Ins_Policy_Number] [GL_Ins_Policy_Number],
	                                                [GL_Ins_Received_Dt] [GL_Ins_Received_Dt],
	                                                [GL_Ins_Override] [GL_Ins_Override],
	                                                [GL_Ins_Effective_Dt] [GL_Ins_Effective_Dt],
	                                                [GL_Ins_Expiration_Dt] [GL_Ins_Expiration_Dt],
	                                                [GL_Ins_Limit] [GL_Ins_Limit],
	                                                [Auto_Ins_Proof_Req] [Auto_Ins_Proof_Req],
	                                                [Auto_Ins_Require_per_Commitment] [Auto_Ins_Require_per_Commitment],
	                                                [Auto_Ins_Company] [Auto_Ins_Company],
	                                                [Auto_Ins_Policy_Num] [Auto_Ins_Policy_Num],
	                                                [Auto_Ins_Received_Dt] [Auto_Ins_Received_Dt],
	                                                [Auto_Ins_Override] [Auto_Ins_Override],
	                                                [Auto_Ins_Effect_Dt] [Auto_Ins_Effect_Dt],
	                                                [Auto_Ins_Expir_Dt] [Auto_Ins_Expir_Dt],
	                                                [Auto_Ins_Limit] [Auto_Ins_Limit],
	                                                [Work_Comp_Ins_Proof_Req] [Work_Comp_Ins_Proof_Req],
	                                                [Work_Comp_Require_per_Commitment] [Work_Comp_Require_per_Commitment],
	                                                [Work_Comp_Ins_Cmpany] [Work_Comp_Ins_Cmpany],
	                                                [Work_Comp_Policy_Num] [Work_Comp_Policy_Num],
	                                                [Work_Comp_Ins_Received_Dt] [Work_Comp_Ins_Received_Dt],
	                                                [Work_Comp_Ins_Override] [Work_Comp_Ins_Override],
	                                                [Work_Comp_Effect_Dt] [Work_Comp_Effect_Dt],
	                                                [Work_Comp_Expir_Dt] [Work_Comp_Expir_Dt],
	                                                [Work_Comp_Ins_Limit] [Work_Comp_Ins_Limit],
	                                                [Umbrella_Ins_Proof_Req] [Umbrella_Ins_Proof_Req],
	                                                [Umb_Ins_Require_per_Commitment] [Umb_Ins_Require_per_Commitment],
	                                                [Umbrella_Ins_Company] [Umbrella_Ins_Company],
	                                                [Umb_Ins_Policy_Num] [Umb_Ins_Policy_Num],
	                                                [Umb_Ins_Received_Dt] [Umb_Ins_Received_Dt],
	                                                [Umbrella_Ins_Override] [Umbrella_Ins_Override],
	                                                [Umb_Ins_Effective_Dt] [Umb_Ins_Effective_Dt],
	                                                [Umb_Ins_Expir_Dt] [Umb_Ins_Expir_Dt],
	                                                [Umbrella_Ins_Limit] [Umbrella_Ins_Limit],
	                                                [Custom_1_Ins_Proof_Req] [Custom_1_Ins_Proof_Req],
	                                                [Custom_1_Ins_Require_per_Commitment] [Custom_1_Ins_Require_per_Commitment],
	                                                [Custom_1_Ins_Company] [Custom_1_Ins_Company],
	                                                [Custom_1_Ins_Policy_Num] [Custom_1_Ins_Policy_Num],
	                                                [Custom_1_Ins_Received_Dt] [Custom_1_Ins_Received_Dt],
	                                                [Custom_1_Ins_Override] [Custom_1_Ins_Override],
	                                                [Custom_1_Ins_Effective_Dt] [Custom_1_Ins_Effective_Dt],
	                                                [Custom_1_Ins_Expiration_Dt] [Custom_1_Ins_Expiration_Dt],
	                                                [Custom_1_Ins_Limit] [Custom_1_Ins_Limit],
	                                                [Custom_2_Ins_Proof_Req] [Custom_2_Ins_Proof_Req],
	                                                [Custom_2_Ins_Require_per_Commitment] [Custom_2_Ins_Require_per_Commitment],
	                                                [Custom_2_Ins_Company] [Custom_2_Ins_Company],
	                                                [Custom_2_Ins_Policy_Num] [Custom_2_Ins_Policy_Num],
	                                                [Custom_2_Ins_Received_Dt] [Custom_2_Ins_Received_Dt],
	                                                [Custom_2_Ins_Override] [Custom_2_Ins_Override],
	                                                [Custom_2_Ins_Effective_Dt] [Custom_2_Ins_Effective_Dt],
	                                                [Custom_2_Ins_Expiration_Dt] [Custom_2_Ins_Expiration_Dt],
	                                                [Custom_2_Ins_Limit] [Custom_2_Ins_Limit],
	                                                [Onhold_Status] [Onhold_Status],
	                                                [Included_for_Pmt] [Included_for_Pmt],
	                                                [Pmt_Amount] [Pmt_Amount],
	                                                [Pmt_Retainage_to_Pay] [Pmt_Retainage_to_Pay],
	                                                [Pmt_Discount] [Pmt_Discount],
	                                                [Pmt_Retainage_to_Hold] [Pmt_Retainage_to_Hold],
	                                                [Pmt_Misc_Deduction] [Pmt_Misc_Deduction],
	                                                [AB_Company_ID] [AB_Company_ID],
	                                                [Operator_Stamp] [Operator_Stamp],
	                                                [Date_Stamp] [Date_Stamp],
	                                                [Time_Stamp] [Time_Stamp],
	                                                [Vendor_Notes] [Vendor_Notes],
	                                                [Country_Code] [Country_Code],
	                                                [Vendor_File_Links] [Vendor_File_Links]                                                    
	                                            FROM [APM_MASTER__VENDOR]";
            }
        }

        /// <summary>
        /// Batch columns are aliased without underscores to match InvoiceBatch property names, e.g.
        /// [Application_of_Origin] becomes ApplicationofOrigin. GetInvoiceBatch narrows this text
        /// through AddWhereValues, while GetInvoiceBatches runs it unchanged.
        /// </summary>
        public static string BatchSelect = @"SELECT [Application_of_Origin] [ApplicationofOrigin],
	                                        [Batch] [Batch],
	                                        [Batch_Source] [BatchSource],
	                                        [DP_Location] [DPLocation],
	                                        [Source_Description] [SourceDescription],
	                                        [Batch_Type] [BatchType],
	                                        [Batch_Description] [BatchDescription],
	                                        [Date] [Date],
	                                        [Items] [Items],
	                                        [Amount] [Amount],
	                                        [Items_Posted] [ItemsPosted],
	                                        [Amount_Posted] [AmountPosted],
	                                        [Operator_Stamp] [OperatorStamp],
	                                        [Date_Stamp] [DateStamp],
	                                        [Time_Stamp] [TimeStamp]
	                                        FROM [API_NEW__Batch]";

        /// <summary>
        /// [Invoice] is aliased to InvoiceInvoice, which is also the member UpdateInvoiceFileLinks
        /// binds back to the [Invoice] column. The other aliases drop underscores, e.g.
        /// [Invoice_File_Links] becomes InvoiceFileLinks. This table is the first one GetInvoice
        /// tries and the only one GetInvoices reads.
        /// </summary>
        public static string InvoiceSelect = @"SELECT [Vendor] [Vendor],
	                                        [Invoice] [InvoiceInvoice],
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
	                                        FROM [API_NEW__INVOICE]";

        /// <summary>
        /// Column for column the same as InvoiceSelect, differing only in the FROM table,
        /// APM_MASTER__INVOICE. A column added to one select and not the other leaves that property
        /// unfilled for invoices read from the other table.
        /// </summary>
        public static string InvoiceSelectMaster = @"SELECT [Vendor] [Vendor],
	                                        [Invoice] [InvoiceInvoice],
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
	                                        FROM [APM_MASTER__INVOICE]";

        /// <summary>
        /// Feeds GetInvoiceDistributions from API_NEW__DISTRIBUTION. Several aliases change case as
        /// well as dropping underscores to fit DistributionsInvoiceLineItem, e.g. [Credit_Card_ID]
        /// becomes CreditCardId and [PM_Unit] becomes PmUnit. Here [Invoice] keeps its own name,
        /// unlike the InvoiceInvoice alias in the invoice selects.
        /// </summary>
        public static string DistributionSelect = @"SELECT [Vendor] [Vendor],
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
	                                           FROM [API_NEW__DISTRIBUTION]";

        /// <summary>
        /// Selects every column without aliases, so what Dapper can fill in AccountingPeriodFromDb
        /// follows the table's own column names. A renamed or added column in that table changes
        /// the mapping without any change to this text.
        /// </summary>
        public static string AccountingPeriodSelect = @"SELECT * FROM [GLM_MASTER__ACCOUNT_PREFIX_A]";
    }
}
