/*
 * Reads accounts-payable invoices from the Spectrum database as JSON, either every invoice for one
 * company or one invoice picked by its full key. Two SQL bodies back it: a header query that joins
 * open items to the GL distribution header, and a detail query that joins open items to the GL
 * distribution detail lines. Both bodies end after the join and take a WHERE and ORDER BY appended
 * by each caller. For a single invoice, GetInvoice runs both queries and nests each header's
 * detail rows under an Invoice_Details property.
 */
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using System;
using System.Collections.Generic;
using System.Data;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1.posted_invoices
{
	/// <summary>
	/// Supplies posted-invoice SQL to InvoicesDataReaderBase through the GetHeaderSQL and
	/// GetChild1SQL overrides, and adds a lookup for a single invoice.
	/// </summary>
	public class PostedInvoicesDataReader : InvoicesDataReaderBase
	{
		/// <summary>
		/// Pairs each open item with its distribution header on the four-part key Company_Code,
		/// Vendor_Code, Invoice_Number and Invoice_Type_Code. Aliases keep column names unique in
		/// the result: DH.Remarks becomes Gl_Distribution_Remarks so that it does not collide with
		/// OI.Remarks, and DH.Payment_Number becomes Gl_Distribution_Payment_Number. NOLOCK reads
		/// without taking shared locks. The string has no WHERE clause, so every caller appends its
		/// own filter.
		/// </summary>
		private const string HeaderSelectFields = @"SELECT
							OI.Company_Code,
							OI.Vendor_Code,
							OI.Invoice_Number,
							OI.Invoice_Type_Code,
							OI.Po_Number,
							OI.Date_List1 as Invoice_Date_List1,
							OI.Date_List2 as PO_Date_List2,
							OI.Date_List3 as Entry_Date_List3,
							OI.Date_List4 as Pay_Due_Date_List4,
							OI.Date_List5 as Discount_Due_Date_List5,
							OI.Tran_Number,
							OI.Selection_Flag,
							OI.Not_Used_A,
							OI.Invoice_Amount,
							OI.Check_Number_List1,
							OI.Check_Number_List2,
							OI.Check_Number_List3,
							OI.Check_Number_List4,
							OI.Amount_Paid_List1,
							OI.Amount_Paid_List2,
							OI.Amount_Paid_List3,
							OI.Amount_Paid_List4,
							OI.PO_Flag,
							OI.Discount_Taken_List1,
							OI.Discount_Taken_List2,
							OI.Discount_Taken_List3,
							OI.Discount_Taken_List4,
							OI.AP_Post_Flag_List1,
							OI.AP_Post_Flag_List2,
							OI.AP_Post_Flag_List3,
							OI.AP_Post_Flag_List4,
							OI.Payment_Total,
							OI.Discount_Total,
							OI.Payment_Number,
							OI.Remarks,
							OI.Retention_Paid_List1,
							OI.Retention_Paid_List2,
							OI.Retention_Paid_List3,
							OI.Retention_Paid_List4,
							OI.Retention,
							OI.Discount_Amount_List1,
							OI.Discount_Amount_List2,
							OI.Discount_Amount_List3,
							OI.Discount_Amount_List4,
							OI.Retention_Check_List1,
							OI.Retention_Check_List2,
							OI.Retention_Check_List3,
							OI.Retention_Check_List4,
							OI.Post_Flag_List1,
							OI.Post_Flag_List2,
							OI.Post_Flag_List3,
							OI.Post_Flag_List4,
							OI.Total_Retention_Payments,
							OI.Total_Retention_Discount,
							OI.Subcontract_Job,
							OI.Subcontract_Number,
							OI.Remarks_List1,
							OI.Remarks_List2,
							OI.Remarks_List3,
							OI.Cost_Center,
							OI.Currency_Code,
							OI.Exchange_Rate,
							OI.VAT_Code,
							OI.Total_VAT_Amt,
							OI.Retention_VAT_Amt,
							OI.Total_VAT_Paid,
							OI.Retention_VAT_Paid,
							OI.Pay_Loc_Code,
							DH.Batch_Code,
							DH.Contract_Number,
							DH.Status,
							DH.AP_GL_Account,
							DH.Cash_GL_Account,
							DH.Year,
							DH.Period,
							DH.Check_Number,
							DH.Check_Amount,
							DH.Check_Date,
							DH.Discount_Eligible_Amount,
							DH.Retention_Amount,
							DH.Remarks as Gl_Distribution_Remarks,
							DH.Vendor_Name,
							DH.Address_1,
							DH.Address_2,
							DH.Address_3,
							DH.State,
							DH.Zip_Code,
							DH.Date_Stamp,
							DH.Time_Stamp,
							DH.Subcontract_Job_Company,
							DH.Date_List3_Year Fiscal_Date_List3_Year,
							DH.Date_List3_Period Fiscal_Date_List3_Period,
							DH.Card_Number,
							DH.Back_Charge_Subcontract,
							DH.Entered_By,
							DH.Payment_Number as Gl_Distribution_Payment_Number,
							DH.VAT_Tax_Percent,
							DH.VAT_Override
						FROM VN_OPEN_ITEMS_MC OI with(nolock)
						JOIN VN_GL_DISTRIBUTION_HEADER_MC DH with(nolock) ON
							OI.Company_Code = DH.Company_Code AND
							OI.Vendor_Code = DH.Vendor_Code AND
							OI.Invoice_Number = DH.Invoice_Number AND
							OI.Invoice_Type_Code = DH.Invoice_Type_Code     ";

		/// <summary>
		/// Returns one row per distribution line. The lines are joined through VN_OPEN_ITEMS_MC so
		/// that the same OI.* filters and ordering used for headers also apply here. The four key
		/// columns are selected so that detail rows can later be matched to their header.
		/// </summary>
		private const string DetailsSelectFields = @"SELECT 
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
                        VN_OPEN_ITEMS_MC OI with(NOLOCK)
                        JOIN VN_GL_DISTRIBUTION_DETAIL_MC DD with(NOLOCK) ON
                            OI.Company_Code = DD.Company_Code AND
                            OI.Vendor_Code = DD.Vendor_Code AND
                            OI.Invoice_Number = DD.Invoice_Number AND
                            OI.Invoice_Type_Code = DD.Invoice_Type_Code     ";

		/// <summary>
		/// Adds no state of its own and passes the configuration and logger straight to the base
		/// class.
		/// </summary>
		public PostedInvoicesDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger)
		{
		}

		protected override string GetHeaderSQL()
		{
			return HeaderSelectFields + @" WHERE OI.Company_Code = @CompanyCode
                        ORDER BY OI.Company_Code, OI.Vendor_Code, OI.Invoice_Number, OI.Invoice_Type_Code";
		}

		/// <summary>
		/// Describes the single child collection for bulk reads. It uses the same filter and the
		/// same four-column sort as GetHeaderSQL, so headers and details come back in matching key
		/// order.
		/// </summary>
		protected override InvoiceChildSQL GetChild1SQL()
		{
			// This is the same property name that GetInvoice uses for nested details, so both read
			// paths produce invoices of the same shape.
			string childName = "Invoice_Details";
			string sql = DetailsSelectFields + @" WHERE OI.Company_Code = @CompanyCode
                    ORDER BY OI.Company_Code, OI.Vendor_Code, OI.Invoice_Number, OI.Invoice_Type_Code";

			return new InvoiceChildSQL()
			{
				Name = childName,
				SQL = sql
			};
		}

		/// <summary>
		/// Expects parameters with the members CompanyCode, VendorCode, InvoiceNumber and
		/// InvoiceTypeCode, which are bound to the @-named placeholders. Because this is an
		/// iterator method, neither query runs until enumeration begins, so the connection must
		/// still be usable at that point.
		/// </summary>
		public IEnumerable<JToken> GetInvoice(IDbConnection connection, Object parameters)
		{
			// Vendor_Code and Invoice_Number are trimmed on both sides before comparison, so a
			// stored "  V100 " matches a VendorCode of "V100". Company_Code and Invoice_Type_Code
			// must match exactly.
			var openItemsMC = QueryToJObjectEnumerable(HeaderSelectFields + @"
                    WHERE OI.Company_Code = @CompanyCode AND RTRIM(LTRIM(OI.Vendor_Code)) = RTRIM(LTRIM(@VendorCode)) AND RTRIM(LTRIM(OI.Invoice_Number)) = RTRIM(LTRIM(@InvoiceNumber)) AND OI.Invoice_Type_Code = @InvoiceTypeCode
                    ORDER BY OI.Company_Code, OI.Vendor_Code, OI.Invoice_Number, OI.Invoice_Type_Code", parameters, connection);

			// The detail query uses the same WHERE clause as the header query, so it returns only
			// lines for the requested invoice.
			var glDetailsMCJoin = new SpectrumDataReaderBase.ChildForJoin()
			{
				Child = QueryToJObjectEnumerable(DetailsSelectFields + @"
                    WHERE OI.Company_Code = @CompanyCode AND RTRIM(LTRIM(OI.Vendor_Code)) = RTRIM(LTRIM(@VendorCode)) AND RTRIM(LTRIM(OI.Invoice_Number)) = RTRIM(LTRIM(@InvoiceNumber)) AND OI.Invoice_Type_Code = @InvoiceTypeCode
                    ORDER BY OI.Company_Code, OI.Vendor_Code, OI.Invoice_Number, OI.Invoice_Type_Code", parameters, connection),
				ParentPropertyNameToCreate = "Invoice_Details",
				ChildPropertiesToRemove = new string[] { "Company_Code", "Vendor_Code", "Invoice_Number", "Invoice_Type_Code" },
				Match = (JObject p, JObject c) =>
				{
					// Compares the keys after trimming, so a parent with "V100  " and a child with
					// "V100" are treated as a match. The ?. operator makes a key missing on both
					// sides compare as null == null, which is true.
					return p["Company_Code"]?.ToString().Trim() == c["Company_Code"]?.ToString().Trim()
						&& p["Vendor_Code"]?.ToString().Trim() == c["Vendor_Code"]?.ToString().Trim()
						&& p["Invoice_Number"]?.ToString().Trim() == c["Invoice_Number"]?.ToString().Trim()
						&& p["Invoice_Type_Code"]?.ToString().Trim() == c["Invoice_Type_Code"]?.ToString().Trim()
						;
				}
			};
			// Hands the header rows and the join description to the base-class join, which
			// produces the combined invoice objects.
			var items = JoinParentAndChildren(openItemsMC, glDetailsMCJoin);

			// Each joined item is cast to JObject and yielded one at a time to the caller.
			foreach(JObject item in items)
			{
				yield return item;
			}
		}
	}
}
