/*
 * Defines the invoice approval reader, which gives InvoicesDataReaderBase one header query over
 * the approval header view and two child queries, line details and user-defined fields, all
 * filtered by @CompanyCode. The base class runs the three queries and nests each child under its
 * header, matching on Company_Code, Vendor_Code, Invoice_Number and Invoice_Type_Code. Every query
 * therefore selects those four columns and sorts by them first, so header and child rows come back
 * in the same key order. If a key changes, the ORDER BY clauses and the base Match must change
 * together.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.Connections;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1.approval_invoices
{
    /// <summary>
    /// Holds no state of its own; all of its behavior comes from the three query overrides below.
    /// </summary>
    public class ApprovalnvoicesDataReader : InvoicesDataReaderBase
    {
        /// <summary>
        /// customAuth is optional, defaults to null and is handed straight to the base constructor.
        /// </summary>
        public ApprovalnvoicesDataReader(SpectrumSystemConfig systemConfig, 
                                             ILogger logger, 
                                             BasicAuthentication customAuth = null) : base(systemConfig, logger, customAuth) { }



        /// <summary>
        /// Columns are listed rather than selected with *, so a column added to the view does not
        /// appear in the output until it is added here.
        /// </summary>
        protected override string GetHeaderSQL()
        {
            // Date_List1 to Date_List5 are aliased with a label prefix, so the JSON properties get
            // names such as Invoice_Date_List1 instead of the raw view column names. WITH (NOLOCK)
            // reads without taking shared locks, so rows still being written can be returned.
            return @"SELECT 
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
                          Entered_By,
                          Approval_Status,
                          Confirm_By,
                          Confirm_Notify,
                          Current_Routing_Number,
                          Current_Routing_Operator,
                          Routing_Code,
                          Date_Stamp,
                          Time_Stamp,
                          Recalculate_Tax_Flag,
                          Subcontract_Job_Company,
                          Cost_Center,
                          Card_Number,
                          Back_Charge_Subcontract,
                          Payment_Number,
                          Currency_Code,
                          Exchange_Rate,
                          VAT_Code,
                          VAT_Tax_Percent,
                          Total_VAT_Amt,
                          Retention_VAT_Amt,
                          VAT_Override,
                          Pay_Loc_Code
                    FROM VN_INVOICE_APPROVAL_HDR_MC with(NOLOCK)
                    WHERE Company_Code = @CompanyCode
                    ORDER BY Company_Code, Vendor_Code, Invoice_Number, Invoice_Type_Code";
        }

        /// <summary>
        /// Supplies the line-item child, whose rows are placed under a property named
        /// Invoice_Details on the matching header.
        /// </summary>
        protected override InvoiceChildSQL GetChild1SQL()
        {

            const string name = "Invoice_Details";
            // The four key columns are selected only so the base Match can pair lines with
            // headers, and the base removes them from each nested line. The
            // Subcontractor_Worked_Hours and Subcontractor_Worked_Ext columns 1 to 3 get the
            // prefixes Reg_, Ovt_ and Dbl_ in that order. Lines are not sorted past the four keys,
            // so the order of lines within one invoice is whatever the view returns.
            const string sql = @"SELECT 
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
                        FROM VN_INVOICE_APPROVAL_DET_MC with(NOLOCK)
                        WHERE Company_Code = @CompanyCode
                        ORDER BY Company_Code, Vendor_Code, Invoice_Number, Invoice_Type_Code";

            // Name becomes ParentPropertyNameToCreate and SQL is the query that BuildChildForJoin
            // runs.
            return new InvoiceChildSQL { Name = name, SQL = sql };

        }

        /// <summary>
        /// Supplies user-defined field values, nested under __custom_objects. The inner join to the
        /// distinct detail keys keeps only invoices that have at least one row in the approval
        /// detail view.
        /// </summary>
        protected override InvoiceChildSQL GetChild2SQL()
        {
            const string name = "__custom_objects";
            // The first CASE picks which stored field holds the value by testing which prompt is
            // set on the setup row, in the order text, date, amount. Dates become ISO 8601 text
            // through style 127, and amounts are cast to varchar. The second CASE returns the
            // matching prompt. Len ignores trailing spaces, so a prompt of only spaces counts as
            // unset. The LEFT JOIN keeps fields with no setup row and gives them null Value and
            // Prompt. A field that matches both an 'ALL' setup row and a company-specific one
            // yields two rows.
            const string sql = @"SELECT 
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
                        VN_UNAPP_USER_FIELDS_DET_MC uf with(NOLOCK)
                        JOIN (SELECT DISTINCT Company_Code, Vendor_Code, Invoice_Number, Invoice_Type_Code FROM VN_INVOICE_APPROVAL_DET_MC with(NOLOCK)) IA ON
                            IA.Company_Code = uf.Company_Code AND
                            IA.Vendor_Code = uf.Vendor_Code AND
                            IA.Invoice_Number = uf.Invoice_Number AND
                            IA.Invoice_Type_Code = uf.Invoice_Type_Code
	                    LEFT OUTER JOIN PA_USER_FIELDS_SETUP_U_MC us with(NOLOCK) ON 
		                    uf.User_Def_Sequence = us.User_Def_Sequence AND 
		                    Entry_type = 'VENDOR' AND 
		                    (us.Company_Code = 'ALL' or uf.Company_Code = us.Company_Code)
                    WHERE 
	                    uf.Company_Code = @CompanyCode
                    ORDER BY 
	                    uf.Company_Code, uf.Vendor_Code, uf.Invoice_Number, uf.Invoice_Type_Code, uf.User_Def_Sequence";


            return new InvoiceChildSQL { Name = name, SQL = sql };
        }
    }
}
