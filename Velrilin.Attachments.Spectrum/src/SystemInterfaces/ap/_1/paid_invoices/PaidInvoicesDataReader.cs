/*
 * Supplies the SQL Server query text for paid accounts-payable invoices: a header query, a
 * detail-line query and a payment-history query, each limited to one company through the
 * @CompanyCode parameter. The header and detail queries keep only invoices that have at least one
 * VN_PAYMENT_HISTORY_MC row with the same company, vendor, invoice number and invoice type. The
 * payment-history query returns every history row of the company. All three sort on that same
 * four-column key, so their rows come out in matching key order. Running the queries and combining
 * their results is left to InvoicesDataReaderBase.
 */
using Velrilin.Attachments.Spectrum.ConfigModels;
using GnetLogger;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1.paid_invoices;
	
/// <summary>
/// Adds no fields or logic of its own; only the three SQL overrides differ from the base reader.
/// </summary>
public class PaidInvoicesDataReader:InvoicesDataReaderBase
{
	/// <summary>
	/// Passes the company configuration and logger straight to the base reader without further
	/// setup.
	/// </summary>
	public PaidInvoicesDataReader(SpectrumSystemConfig systemConfig, ILogger logger):base(systemConfig,logger)
	{
	}

    /// <summary>
    /// Returns one row per distribution header. The correlated EXISTS acts as a semi-join, so an
    /// invoice paid in several payments still yields a single header row, where a plain JOIN would
    /// yield one row per payment. The Date_List columns are aliased, so Date_List1 comes back as
    /// Invoice_Date_List1 and consumers see the aliased names.
    /// </summary>
    protected override string GetHeaderSQL()
    {
        // Each table is read WITH(NOLOCK), so the read takes no shared locks and can see rows from
        // transactions that have not yet committed.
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
                        Discount_Eligible_Amount,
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
                        Date_Stamp,
                        Time_Stamp,
                        Subcontract_Job_Company,
                        Cost_Center,
						Date_List3_Year as Fiscal_Date_List3_Year,
						Date_List3_Period as Fiscal_Date_List3_Period,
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
                    FROM
                        VN_GL_DISTRIBUTION_HEADER_MC DH with(NOLOCK)
                    WHERE DH.Company_Code = @CompanyCode
  					AND EXISTS (SELECT 1 FROM VN_PAYMENT_HISTORY_MC PH with(NOLOCK) WHERE PH.Company_Code = DH.Company_Code AND PH.Vendor_Code = DH.Vendor_Code AND PH.Invoice_Number = DH.Invoice_Number AND PH.Invoice_Type_Code = DH.Invoice_Type_Code)
                    ORDER BY DH.Company_Code, DH.Vendor_Code, DH.Invoice_Number, DH.Invoice_Type_Code";
    }
    
    /// <summary>
    /// Returns one row per GL distribution line, using the same EXISTS condition as the header so
    /// that details appear only for invoices the header query returns. Sequence is selected but not
    /// sorted on, so the order of lines within one invoice is not fixed by this query.
    /// </summary>
    protected override InvoiceChildSQL GetChild1SQL()
    {
        string name = "Invoice_Details";
        // The subcontractor hours and extension columns are aliased with Reg, Ovt and Dbl
        // prefixes; for example, Subcontractor_Worked_Hours1 is returned as
        // Reg_Subcontractor_Worked_Hours1.
        string sql = @"SELECT 
                            DD.Company_Code,
                            DD.Vendor_Code,
                            DD.Invoice_Number,
                            DD.Invoice_Type_Code,
                            DD.Sequence,
                            DD.GL_Distribution_Account,
                            DD.Debit_Amount,
                            DD.Credit_Amount,
                            DD.Job_Number,
                            DD.Phase_Code,
                            DD.Cost_Type,
                            DD.Remarks,
                            DD.Equipment_Code,
                            DD.Equipment_Category,
                            DD.Company_Code_2,
                            DD.This_Company_GL,
                            DD.Other_Company_GL,
                            DD.Unit_Of_Measure,
                            DD.Quantity,
                            DD.Use_Tax_Code,
                            DD.Tax_Extension,
                            DD.Tax_GL_Account,
                            DD.PM_Work_Order,
                            DD.Tax_Code,
                            DD.Taxable_Flag,
                            DD.Tax_Amount,
                            DD.Tax_Percent,
                            DD.Bid_Item_Number,
                            DD.Subcontractor_Worked_Hours1 Reg_Subcontractor_Worked_Hours1,
                            DD.Subcontractor_Worked_Hours2 Ovt_Subcontractor_Worked_Hours2,
                            DD.Subcontractor_Worked_Hours3 Dbl_Subcontractor_Worked_Hours3,
                            DD.Subcontractor_Worked_Ext1 Reg_Subcontractor_Worked_Ext1,
                            DD.Subcontractor_Worked_Ext2 Ovt_Subcontractor_Worked_Ext2,
                            DD.Subcontractor_Worked_Ext3 Dbl_Subcontractor_Worked_Ext3,
                            DD.Subcontractor_Message,
                            DD.Labor_Bill_Rate_Code,
                            DD.Cost_Center,
                            DD.WO_Number,
                            DD.Item_Code,
                            DD.Item_Desc,
                            DD.WO_Equipment,
                            DD.WO_Component,
                            DD.SC_Contract,
                            DD.Control_Code,
                            DD.WO_Unit_Price,
                            DD.Unit_Price,
                            DD.Current_Bill_Quantity,
                            DD.Current_Bill_Amount,
                            DD.Quantity_Billed_To_Date,
                            DD.Amount_Billed_To_Date,
                            DD.Estimated_Quantity,
                            DD.Estimated_Bid,
                            DD.Retention_Flag,
                            DD.Currency_Code,
                            DD.Exchange_Rate,
                            DD.PO_Line_Sequence,
                            DD.Accrued_Cost,
                            DD.Accrued_Cost_Exchange_Rate

                        FROM
                            VN_GL_DISTRIBUTION_DETAIL_MC DD with(NOLOCK)
                        WHERE DD.Company_Code = @CompanyCode
      					AND EXISTS (SELECT 1 FROM VN_PAYMENT_HISTORY_MC PH with(NOLOCK) WHERE PH.Company_Code = DD.Company_Code AND PH.Vendor_Code = DD.Vendor_Code AND PH.Invoice_Number = DD.Invoice_Number AND PH.Invoice_Type_Code = DD.Invoice_Type_Code)
                        ORDER BY DD.Company_Code, DD.Vendor_Code, DD.Invoice_Number, DD.Invoice_Type_Code";
        // "Invoice_Details" is paired with the query text as the Name of this child result set.
        return new InvoiceChildSQL { Name = name, SQL = sql};
    }

    /// <summary>
    /// Needs no EXISTS filter, because any header sharing a history row's four-column key already
    /// passes the header query's test. SELECT * returns whatever columns the table has at run time.
    /// </summary>
    protected override InvoiceChildSQL GetChild2SQL()
    {
        string name = "Payment_History";
        string sql = @"SELECT *
                    FROM
                        VN_PAYMENT_HISTORY_MC PH with(NOLOCK)
                    WHERE PH.Company_Code = @CompanyCode
                    ORDER BY PH.Company_Code, PH.Vendor_Code, PH.Invoice_Number, PH.Invoice_Type_Code";
        return new InvoiceChildSQL { Name = name, SQL = sql};
    }
}
