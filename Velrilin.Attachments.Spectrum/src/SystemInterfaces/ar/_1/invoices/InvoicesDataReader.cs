/*
 * Reads AR invoices from the Spectrum database and shapes each into one JSON object with its
 * notes, detail lines and user-defined fields. Both methods run three queries on the same
 * connection: invoice headers left-joined to their notes, invoice detail lines, and user-field
 * values paired with their setup prompts. JoinParentAndChildren from the base class then attaches
 * detail rows under Invoice_Details and user fields under __custom_objects. Each child is matched
 * to a header on the four key columns, compared after trimming. GetSpectrumObjects reads every
 * invoice of one company, and GetInvoice reads one invoice chosen by the caller's parameters.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using System.Collections.Generic;
using System.Data;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.invoices
{

    public class InvoicesDataReader : SpectrumDataReaderBase
    {
        public InvoicesDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger, null)
        {
        }

        /// <summary>
        /// Loads every invoice of the configured company. The method is an iterator, so none of its
        /// body, the queries included, runs until the caller starts enumerating the result.
        /// </summary>
        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            // Notes match by pattern. For Customer_Code C1, invoice INV9 and type I, the key must
            // match C1%INV9I, so any text may sit between customer and invoice. A header with no
            // matching note keeps Notes_Text null, and a header matching two notes comes back as
            // two rows.
            const string sql = @"
                SELECT 
                    IH.*,
                    N.Notes_Text
                FROM CR_INVOICE_HEADER_MC IH WITH (NOLOCK)
                LEFT JOIN PA_NOTES_MC N WITH (NOLOCK)
                    ON IH.Company_Code = N.Company_Code AND Notes_Type = 'AR INVOICES' 
                    AND Notes_Key LIKE CONCAT(IH.Customer_Code, '%', IH.Invoice_Or_Transaction, IH.Transaction_Type)
                WHERE 
                    IH.Company_Code = @CompanyCode
                ORDER BY IH.Company_Code, IH.Customer_Code, IH.Invoice_Or_Transaction, IH.Transaction_Type;";

            // The header query binds @CompanyCode, unlike GetInvoice, which binds @Company_Code.
            var invoices = QueryToJObjectEnumerable(sql, new { CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode }, connection);

            // Detail lines for the whole company are fetched in one query rather than per invoice.
            // Once a line is attached, its four key columns are dropped while Sequence and the
            // rest stay.
            const string detailSql = @"
                SELECT *
                FROM [CR_INVOICE_DETAIL_MC] WITH (NOLOCK)
                WHERE 
                    Company_Code = @CompanyCode
                ORDER BY Company_Code, Customer_Code, Invoice_Or_Transaction, Transaction_Type, [Sequence];";

            // Trimming both sides lets fixed-width values such as "C1  " and "C1" match. A key
            // missing on both parent and child gives null on both sides and counts as equal.
            var invoiceDetailsChild = new ChildForJoin
            {
                Child = QueryToJObjectEnumerable(detailSql, new { CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode }, connection),
                ParentPropertyNameToCreate = "Invoice_Details",
                ChildPropertiesToRemove = new string[] { "Company_Code", "Customer_Code", "Invoice_Or_Transaction", "Transaction_Type" },
                Match = (p, c) =>
                    p["Company_Code"]?.ToString().Trim() == c["Company_Code"]?.ToString().Trim() &&
                    p["Customer_Code"]?.ToString().Trim() == c["Customer_Code"]?.ToString().Trim() &&
                    p["Invoice_Or_Transaction"]?.ToString().Trim() == c["Invoice_Or_Transaction"]?.ToString().Trim() &&
                    p["Transaction_Type"]?.ToString().Trim() == c["Transaction_Type"]?.ToString().Trim()
            };

            // Value and Prompt come from the first non-empty prompt in the order text, date,
            // amount. For example, with Prompt empty and Date_Prompt set, Value is Date_Field as
            // an ISO 8601 string (style 127) and Prompt is Date_Prompt. LEN ignores trailing
            // spaces, so a prompt of blanks counts as empty. With no matching setup row both
            // columns are null, and a field matched by both an ALL setup row and a
            // company-specific one appears twice.
            const string customFieldSql = @"
                SELECT
                    UF.Company_Code,
                    UF.Customer_Code,
                    UF.Invoice_Or_Transaction,
                    UF.Transaction_Type,
                    UF.User_Def_Sequence,
                    CASE 
                    WHEN Len(US.Prompt) > 0 THEN UF.Alpha_Field
                    WHEN Len(US.Date_Prompt) > 0 THEN CONVERT(VARCHAR, UF.Date_Field, 127)
                    WHEN Len(US.Amount_Prompt) > 0 THEN CAST(UF.Amount_Field AS varchar)
                    ELSE null
                    END AS [Value],
                    CASE 
                    WHEN Len(US.Prompt) > 0 then US.Prompt
                    when Len(US.Date_Prompt) > 0 then US.Date_Prompt
                    when Len(US.Amount_Prompt) > 0 then US.Amount_Prompt
                    else null
                    end as Prompt,
                    US.Sequence,
                    US.Display_Mask
                FROM CR_INV_USER_FIELDS_DET_MC UF WITH (NOLOCK)
                LEFT OUTER JOIN PA_USER_FIELDS_SETUP_U_MC US WITH (NOLOCK)
                    ON UF.User_Def_Sequence = US.User_Def_Sequence and Entry_type = 'ARINV   ' AND (US.Company_Code = 'ALL' or UF.Company_Code = US.Company_Code)
                WHERE UF.Company_Code = @CompanyCode
                ORDER BY UF.Company_Code, UF.Customer_Code, UF.Invoice_Or_Transaction, UF.Transaction_Type, UF.User_Def_Sequence;";

            // Uses the same keys and trimming as the detail join. User-field rows go under
            // __custom_objects and keep User_Def_Sequence, Value, Prompt, Sequence and
            // Display_Mask.
            var invoiceCustomFieldsChild = new ChildForJoin
            {
                Child = QueryToJObjectEnumerable(customFieldSql, new { CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode }, connection),
                ParentPropertyNameToCreate = "__custom_objects",
                ChildPropertiesToRemove = new string[] { "Company_Code", "Customer_Code", "Invoice_Or_Transaction", "Transaction_Type" },
                Match = (p, c) =>
                    p["Company_Code"]?.ToString().Trim() == c["Company_Code"]?.ToString().Trim() &&
                    p["Customer_Code"]?.ToString().Trim() == c["Customer_Code"]?.ToString().Trim() &&
                    p["Invoice_Or_Transaction"]?.ToString().Trim() == c["Invoice_Or_Transaction"]?.ToString().Trim() &&
                    p["Transaction_Type"]?.ToString().Trim() == c["Transaction_Type"]?.ToString().Trim()
            };

            // The cast in the loop expects every joined item to be a JObject; items are yielded
            // one at a time as the caller asks for them.
            var joinedInvoices = JoinParentAndChildren(invoices, invoiceDetailsChild, invoiceCustomFieldsChild);

            foreach (JObject invoice in joinedInvoices)
            {
                yield return invoice;
            }
        }
        /// <summary>
        /// Loads one invoice. parameters must expose Company_Code, Customer_Code,
        /// Invoice_Or_Transaction and Transaction_Type, because the same object binds all three
        /// queries. Company_Code is compared without trimming, while the other three are trimmed on
        /// both sides, so " INV9 " finds INV9. As in GetSpectrumObjects, nothing runs until the
        /// result is enumerated.
        /// </summary>
        public IEnumerable<JToken> GetInvoice(IDbConnection connection, object parameters)
        {
            // Same header and notes query as GetSpectrumObjects, narrowed to the one invoice; a
            // header with several matching notes still yields several rows.
            const string sql = @"
                SELECT 
                    IH.*,
                    N.Notes_Text
                FROM CR_INVOICE_HEADER_MC IH WITH (NOLOCK)
                LEFT JOIN PA_NOTES_MC N WITH (NOLOCK)
                    ON IH.Company_Code = N.Company_Code AND Notes_Type = 'AR INVOICES' 
                    AND Notes_Key LIKE CONCAT(IH.Customer_Code, '%', IH.Invoice_Or_Transaction, IH.Transaction_Type)
                WHERE 
                    IH.Company_Code = @Company_Code AND LTRIM(RTRIM(IH.Customer_Code)) = LTRIM(RTRIM(@Customer_Code)) AND LTRIM(RTRIM(IH.Invoice_Or_Transaction)) = LTRIM(RTRIM(@Invoice_Or_Transaction)) AND LTRIM(RTRIM(IH.Transaction_Type)) = LTRIM(RTRIM(@Transaction_Type))
                ORDER BY IH.Company_Code, IH.Customer_Code, IH.Invoice_Or_Transaction, IH.Transaction_Type;";

            var invoices = QueryToJObjectEnumerable(sql, parameters, connection);

            // The detail and user-field queries apply the same four-column filter, so only
            // children of the requested invoice reach the join.
            const string detailSql = @"
                SELECT *
                FROM [CR_INVOICE_DETAIL_MC] WITH (NOLOCK)
                WHERE 
                    Company_Code = @Company_Code AND LTRIM(RTRIM(Customer_Code)) = LTRIM(RTRIM(@Customer_Code)) AND LTRIM(RTRIM(Invoice_Or_Transaction)) = LTRIM(RTRIM(@Invoice_Or_Transaction)) AND LTRIM(RTRIM(Transaction_Type)) = LTRIM(RTRIM(@Transaction_Type))
                ORDER BY Company_Code, Customer_Code, Invoice_Or_Transaction, Transaction_Type, [Sequence];";

            var invoiceDetailsChild = new ChildForJoin
            {
                Child = QueryToJObjectEnumerable(detailSql, parameters, connection),
                ParentPropertyNameToCreate = "Invoice_Details",
                ChildPropertiesToRemove = new string[] { "Company_Code", "Customer_Code", "Invoice_Or_Transaction", "Transaction_Type" },
                Match = (p, c) =>
                    p["Company_Code"]?.ToString().Trim() == c["Company_Code"]?.ToString().Trim() &&
                    p["Customer_Code"]?.ToString().Trim() == c["Customer_Code"]?.ToString().Trim() &&
                    p["Invoice_Or_Transaction"]?.ToString().Trim() == c["Invoice_Or_Transaction"]?.ToString().Trim() &&
                    p["Transaction_Type"]?.ToString().Trim() == c["Transaction_Type"]?.ToString().Trim()
            };

            // Same value and prompt selection as the company-wide user-field query.
            const string customFieldSql = @"
                SELECT
                    UF.Company_Code,
                    UF.Customer_Code,
                    UF.Invoice_Or_Transaction,
                    UF.Transaction_Type,
                    UF.User_Def_Sequence,
                    CASE 
                    WHEN Len(US.Prompt) > 0 THEN UF.Alpha_Field
                    WHEN Len(US.Date_Prompt) > 0 THEN CONVERT(VARCHAR, UF.Date_Field, 127)
                    WHEN Len(US.Amount_Prompt) > 0 THEN CAST(UF.Amount_Field AS varchar)
                    ELSE null
                    END AS [Value],
                    CASE 
                    WHEN Len(US.Prompt) > 0 then US.Prompt
                    when Len(US.Date_Prompt) > 0 then US.Date_Prompt
                    when Len(US.Amount_Prompt) > 0 then US.Amount_Prompt
                    else null
                    end as Prompt,
                    US.Sequence,
                    US.Display_Mask
                FROM CR_INV_USER_FIELDS_DET_MC UF WITH (NOLOCK)
                LEFT OUTER JOIN PA_USER_FIELDS_SETUP_U_MC US WITH (NOLOCK)
                    ON UF.User_Def_Sequence = US.User_Def_Sequence and Entry_type = 'ARINV   ' AND (US.Company_Code = 'ALL' or UF.Company_Code = US.Company_Code)
                WHERE UF.Company_Code = @Company_Code AND LTRIM(RTRIM(UF.Customer_Code)) = LTRIM(RTRIM(@Customer_Code)) AND LTRIM(RTRIM(UF.Invoice_Or_Transaction)) = LTRIM(RTRIM(@Invoice_Or_Transaction)) AND LTRIM(RTRIM(UF.Transaction_Type)) = LTRIM(RTRIM(@Transaction_Type))
                ORDER BY UF.Company_Code, UF.Customer_Code, UF.Invoice_Or_Transaction, UF.Transaction_Type, UF.User_Def_Sequence;";

            var invoiceCustomFieldsChild = new ChildForJoin
            {
                Child = QueryToJObjectEnumerable(customFieldSql, parameters, connection),
                ParentPropertyNameToCreate = "__custom_objects",
                ChildPropertiesToRemove = new string[] { "Company_Code", "Customer_Code", "Invoice_Or_Transaction", "Transaction_Type" },
                Match = (p, c) =>
                    p["Company_Code"]?.ToString().Trim() == c["Company_Code"]?.ToString().Trim() &&
                    p["Customer_Code"]?.ToString().Trim() == c["Customer_Code"]?.ToString().Trim() &&
                    p["Invoice_Or_Transaction"]?.ToString().Trim() == c["Invoice_Or_Transaction"]?.ToString().Trim() &&
                    p["Transaction_Type"]?.ToString().Trim() == c["Transaction_Type"]?.ToString().Trim()
            };

            // Joined and yielded the same way as in GetSpectrumObjects.
            var joinedInvoices = JoinParentAndChildren(invoices, invoiceDetailsChild, invoiceCustomFieldsChild);

            foreach (JObject invoice in joinedInvoices)
            {
                yield return invoice;
            }
        }
    }

}
