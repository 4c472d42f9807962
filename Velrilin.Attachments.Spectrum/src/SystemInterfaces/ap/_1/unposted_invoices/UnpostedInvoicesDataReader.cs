/*
 * Reads unposted accounts-payable invoices and turns them into JSON tokens from three sources:
 * header rows, detail rows and user-defined field rows. The three overrides each return SQL for
 * one source, filtered only by @CompanyCode and ordered by the invoice key Company_Code,
 * Vendor_Code, Invoice_Number, Invoice_Type_Code. GetInvoice runs the same three SELECT prefixes
 * for one invoice, narrowed by vendor, number and type. It then nests detail and user-field rows
 * under their header through JoinParentAndChildren, matching on trimmed key values. Because both
 * paths share the constant column lists, a column added to a constant appears in both.
 */
using Dapper;
using GnetLogger;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using System;
using System.Collections.Generic;
using System.Data;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1.unposted_invoices
{
    /// <summary>
    /// Keeps no fields of its own. Every query starts with one of the constant SELECT prefixes
    /// below, and the caller appends the WHERE and ORDER BY text.
    /// </summary>
    public class UnpostedInvoicesDataReader : InvoicesDataReaderBase
    {
        /// <summary>
        /// Five Date_List columns get aliases that add their meaning, so Date_List1 comes out as
        /// Invoice_Date_List1. The IH alias is required because the WHERE clauses in GetHeaderSQL
        /// and GetInvoice refer to it.
        /// </summary>
        private const string HeaderSelectFields = @"SELECT 
                Company_Code,
                Vendor_Code,
                Invoice_Number,
                Invoice_Type_Code,
                Batch_Code,
                Contract_Number,
                Subcontract_Job,
                Status,
                AP_GL_Account,
                Cash_GL_Account,
                Year,
                Period,
                Check_Number,
                Check_Amount,
                Check_Date,
                Invoice_Amount,
                Discount_Eligible,
                Retention_Amount,
                Date_List1 as Invoice_Date_List1,
                Date_List2 as PO_Date_List2,
                Date_List3 as Entry_Date_List3,
                Date_List4 as Pay_Due_Date_List4,
                Date_List5 as Discount_Due_Date_List5,
                PO_Number,
                Remarks,
                Vendor_Name,
                Address_1,
                Address_2,
                Address_3,
                State,
                Zip_Code,
                Post_Flag,
                Time_Entered,
                Print_Flag,
                Update_Flag,
                Remarks_List1,
                Remarks_List2,
                Remarks_List3,
                Taxable_Amount,
                Non_Tax_Amount,
                Tax_Amount,
                Bank_Account_Code,
                Date_Stamp,
                Time_Stamp,
                Recalculate_Tax_Flag,
                Subcontract_Job_Company,
                Cost_Center,
                Card_Number,
                Back_Charge_Subcontract,
                Entered_By,
                Payment_Number,
                Currency_Code,
                Exchange_Rate,
                VAT_Code,
                VAT_Tax_Percent,
                Total_VAT_Amt,
                Retention_VAT_Amt,
                VAT_Override,
                Pay_Loc_Code
            FROM VN_INVOICE_TRAN_HEADER_MC IH with(NOLOCK) ";

        /// <summary>
        /// Worked-hours and worked-extension columns 1 to 3 get Reg_, Ovt_ and Dbl_ prefixes. The
        /// query has no table alias, so WHERE text appended to it uses bare column names.
        /// </summary>
        private const string DetailsSelectFields = @"SELECT
                Company_Code,
                Vendor_Code,
                Invoice_Number,
                Invoice_Type_Code,
                Sequence,
                Distribution_GL_Account,
                Debit_Amount,
                Credit_Amount,
                GL_Post_Flag,
                Job_Number,
                Phase_Code,
                Cost_Type,
                Remarks,
                Equipment_Code,
                Equipment_Category,
                Company_Code_2,
                This_Company_GL,
                Other_Company_GL,
                Unit_Of_Measure,
                Quantity,
                Use_Tax_Code,
                Tax_Extension,
                PM_Work_Order,
                Discount_Percent,
                Item_Code,
                Tax_Code,
                Taxable_Flag,
                Tax_Amount,
                Tax_Percent,
                Bid_Item_Number,
                Subcontractor_Worked_Hours1 Reg_Subcontractor_Worked_Hours1,
                Subcontractor_Worked_Hours2 Ovt_Subcontractor_Worked_Hours2,
                Subcontractor_Worked_Hours3 Dbl_Subcontractor_Worked_Hours3,
                Subcontractor_Worked_Ext1 Reg_Subcontractor_Worked_Ext1,
                Subcontractor_Worked_Ext2 Ovt_Subcontractor_Worked_Ext2,
                Subcontractor_Worked_Ext3 Dbl_Subcontractor_Worked_Ext3,
                Subcontractor_Message,
                Labor_Bill_Rate_Code,
                Cost_Center,
                WO_Number,
                Item_Desc,
                WO_Equipment,
                WO_Component,
                SC_Contract,
                Control_Code,
                Billing_Flag,
                WO_Unit_Price,
                Unit_Price,
                Current_Bill_Quantity,
                Current_Bill_Amount,
                Quantity_Billed_To_Date,
                Amount_Billed_To_Date,
                Estimated_Quantity,
                Estimated_Bid,
                Retention_Flag,
                PO_Line_Sequence,
                Accrued_Cost,
                Accrued_Cost_Exchange_Rate
            FROM VN_INVOICE_TRAN_DETAIL_MC with(NOLOCK) ";

        /// <summary>
        /// The inner join to the header table keeps only user-field rows whose invoice has a header
        /// row. The left join adds setup text for the same User_Def_Sequence with Entry_type
        /// 'VENDOR', from either a company-specific row or an 'ALL' row. A field that matches both
        /// kinds of setup row therefore comes out twice. Value and Prompt are taken from the first
        /// non-empty prompt, checked in the order Prompt, Date_Prompt, Amount_Prompt. Dates are
        /// converted with style 127 (ISO 8601) and amounts are cast to text. With no setup row,
        /// every Len test is null, so both Value and Prompt are null.
        /// </summary>
        private const string customObjectsSelectFields = @"SELECT 
                uf.Company_Code,  
                uf.Vendor_Code, 
	            uf.Invoice_Number,
                uf.Invoice_Type_Code,
                uf.User_Def_Sequence,
                CASE 
                    WHEN Len(us.Prompt) > 0 THEN uf.Alpha_Field 
                    WHEN Len(us.Date_Prompt) > 0 THEN CONVERT(VARCHAR, uf.Date_Field, 127) 
                    WHEN Len(us.Amount_Prompt) > 0 THEN cast(uf.Amount_Field as varchar) 
                ELSE null 
                END AS [Value],
                CASE 
                    when Len(us.Prompt) > 0 THEN us.Prompt 
                    when Len(us.Date_Prompt) > 0 THEN us.Date_Prompt
	                when Len(us.Amount_Prompt) > 0 THEN us.Amount_Prompt 
                ELSE null 
                END AS Prompt,
                us.Sequence,
                us.Display_Mask
            FROM 
                VN_INVOICE_USER_FIELDS_DET uf with(NOLOCK)
                JOIN VN_INVOICE_TRAN_HEADER_MC IA with(NOLOCK) ON
                    IA.Company_Code = uf.Company_Code AND
                    IA.Vendor_Code = uf.Vendor_Code AND
                    IA.Invoice_Number = uf.Invoice_Number AND
                    IA.Invoice_Type_Code = uf.Invoice_Type_Code
	            LEFT OUTER JOIN PA_USER_FIELDS_SETUP_U_MC us with(NOLOCK) ON 
		            uf.User_Def_Sequence = us.User_Def_Sequence AND 
		            Entry_type = 'VENDOR' AND 
		            (us.Company_Code = 'ALL' or uf.Company_Code = us.Company_Code) ";

        /// <summary>
        /// Passes the config and logger to the base constructor and stores nothing here.
        /// </summary>
        public UnpostedInvoicesDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger)
        {
        }

        protected override string GetHeaderSQL()
        {
            // Covers every invoice of one company. Unlike GetInvoice, it does not filter on
            // vendor, invoice number or type.
            return HeaderSelectFields +
            @"
                WHERE IH.Company_Code = @CompanyCode 
                ORDER BY Company_Code, Vendor_Code, Invoice_Number, Invoice_Type_Code";
        }

        protected override InvoiceChildSQL GetChild1SQL()
        {
            // This name matches the ParentPropertyNameToCreate used in GetInvoice, so detail rows
            // sit under the same property on both paths.
            var name = "Invoice_Details";

            // Uses the same company-only filter and key ordering as the header query, so detail
            // rows arrive grouped in the same invoice order.
            var sql = DetailsSelectFields +
            @"
                    WHERE Company_Code = @CompanyCode
                    ORDER BY Company_Code, Vendor_Code, Invoice_Number, Invoice_Type_Code";

            return new InvoiceChildSQL
            {
                Name = name,
                SQL = sql
            };
        }

        protected override InvoiceChildSQL GetChild2SQL()
        {
            // The same name is used for the user-field child in GetInvoice.
            var name = "__custom_objects";

            // User_Def_Sequence is added as the last sort key, so each invoice's fields come out
            // in sequence order.
            var sql = customObjectsSelectFields +
                @"
                    WHERE 
	                    uf.Company_Code = @CompanyCode
                    ORDER BY 
	                    uf.Company_Code, uf.Vendor_Code, uf.Invoice_Number, uf.Invoice_Type_Code, uf.User_Def_Sequence";

            return new InvoiceChildSQL
            {
                Name = name,
                SQL = sql
            };
        }

		/// <summary>
		/// The parameters object must supply CompanyCode, VendorCode, InvoiceNumber and
		/// InvoiceTypeCode for the query placeholders. Vendor and invoice number are trimmed on
		/// both sides before comparing, so a stored ' V01 ' matches 'V01'. Company and type must
		/// match exactly. Because the method uses yield return, no query runs until the result is
		/// enumerated.
		/// </summary>
		public IEnumerable<JToken> GetInvoice(IDbConnection connection, object parameters)
        {
            // The header query returns the parent rows that detail and user-field rows are
            // attached to.
            var invoiceHeader = QueryToJObjectEnumerable(HeaderSelectFields +
                @"
                    WHERE IH.Company_Code = @CompanyCode AND RTRIM(LTRIM(IH.Vendor_Code)) = RTRIM(LTRIM(@VendorCode)) AND RTRIM(LTRIM(IH.Invoice_Number)) = RTRIM(LTRIM(@InvoiceNumber)) AND IH.Invoice_Type_Code = @InvoiceTypeCode
                    ORDER BY Company_Code, Vendor_Code, Invoice_Number, Invoice_Type_Code", parameters, connection);

            // The four key columns are listed for removal because they only repeat the parent's
            // identity.
            var details = new ChildForJoin
            {
                Child = QueryToJObjectEnumerable(DetailsSelectFields +
                @"
                    WHERE Company_Code = @CompanyCode AND RTRIM(LTRIM(Vendor_Code)) = RTRIM(LTRIM(@VendorCode)) AND RTRIM(LTRIM(Invoice_Number)) = RTRIM(LTRIM(@InvoiceNumber)) AND Invoice_Type_Code = @InvoiceTypeCode
                    ORDER BY Company_Code, Vendor_Code, Invoice_Number, Invoice_Type_Code;", parameters, connection),
                ParentPropertyNameToCreate = "Invoice_Details",
                ChildPropertiesToRemove = new string[] { "Company_Code", "Vendor_Code", "Invoice_Number", "Invoice_Type_Code" },
                Match = (p, c) =>
                    p["Company_Code"]?.ToString().Trim() ==  c["Company_Code"]?.ToString().Trim() &&
                    p["Vendor_Code"]?.ToString().Trim() ==  c["Vendor_Code"]?.ToString().Trim() &&
                    p["Invoice_Number"]?.ToString().Trim() ==  c["Invoice_Number"]?.ToString().Trim() &&
                    p["Invoice_Type_Code"]?.ToString().Trim() ==  c["Invoice_Type_Code"]?.ToString().Trim()
            };

            // Same shape as the details child. It takes its rows from the user-field query, which
            // has already been narrowed to this one invoice.
            var customObjects = new ChildForJoin
            {
                Child = QueryToJObjectEnumerable(customObjectsSelectFields +
                @"
                    WHERE uf.Company_Code = @CompanyCode AND RTRIM(LTRIM(uf.Vendor_Code)) = RTRIM(LTRIM(@VendorCode)) AND RTRIM(LTRIM(uf.Invoice_Number)) = RTRIM(LTRIM(@InvoiceNumber)) AND uf.Invoice_Type_Code = @InvoiceTypeCode
                    ORDER BY uf.Company_Code, uf.Vendor_Code, uf.Invoice_Number, uf.Invoice_Type_Code, uf.User_Def_Sequence;", parameters, connection),
                ParentPropertyNameToCreate = "__custom_objects",
                ChildPropertiesToRemove = new string[] { "Company_Code", "Vendor_Code", "Invoice_Number", "Invoice_Type_Code" },
                Match = (p, c) =>
                   p["Company_Code"]?.ToString().Trim() ==  c["Company_Code"]?.ToString().Trim() &&
                   p["Vendor_Code"]?.ToString().Trim() ==  c["Vendor_Code"]?.ToString().Trim() &&
                   p["Invoice_Number"]?.ToString().Trim() ==  c["Invoice_Number"]?.ToString().Trim() &&
                   p["Invoice_Type_Code"]?.ToString().Trim() ==  c["Invoice_Type_Code"]?.ToString().Trim()
            };

            // Both children are joined onto the header rows in a single call. The combined tokens
            // are then passed through one at a time, so the result is still produced lazily.
            var final = JoinParentAndChildren(invoiceHeader, details, customObjects);
            foreach (var f in final)
                yield return f;

        }

    }
}
