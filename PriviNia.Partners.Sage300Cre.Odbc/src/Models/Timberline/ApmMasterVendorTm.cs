/*
 * Holds one vendor record as typed properties: strings for codes and text, DateTime? for dates,
 * TimeSpan? for the time stamp, double? for amounts and rates, and int or int? for counts and
 * flag-like values. Vendor is the only property marked with UniqueIdentifier, so it alone carries
 * the key marker. The rest falls into repeated blocks: two four-field contact sets, this-year,
 * last-year and next-year 1099 pairs, three six-field period totals and six nine-field insurance
 * sets. Code that walks these blocks should treat them as parallel. The type has no behavior and
 * only holds values.
 */
using System;

namespace PriviNia.Partners.Sage300Cre.Odbc.Models.Timberline
{
	public class ApmMasterVendorTm
	{
		/// <summary>
		/// Sole key property, using the attribute defaults CanBeNull false and Order 0.
		/// </summary>
		[UniqueIdentifier]
		public string Vendor { get; set; }
		public string Name { get; set; }
		public string Address_1 { get; set; }
		public string Address_2 { get; set; }
		public string City { get; set; }
		public string State { get; set; }
		public string ZIP { get; set; }
		public string Telephone { get; set; }
		public string Fax_Number { get; set; }
		/// <summary>
		/// Two parallel contact sets, each with name, telephone, extension and email address.
		/// </summary>
		public string Contact_1_Name { get; set; }
		public string Contact_1_Telephone { get; set; }
		public string Contact_1_Extension { get; set; }
		public string Contact_1_Email_Address { get; set; }
		public string Contact_2_Name { get; set; }
		public string Contact_2_Telephone { get; set; }
		public string Contact_2_Extension { get; set; }
		public string Contact_2_Email_Address { get; set; }
		public string Type { get; set; }
		public string Customer_Number { get; set; }
		/// <summary>
		/// Plain int, like the other flag-style columns in this class, so it reads 0 when never set
		/// and can never be null. The nullable columns nearby need a HasValue check before
		/// arithmetic.
		/// </summary>
		public int Inactive { get; set; }
		/// <summary>
		/// Rates and amounts are double? throughout, so a missing value stays null rather than
		/// turning into 0.
		/// </summary>
		public double? Discount_Percent { get; set; }
		public int? Discount_Days { get; set; }
		public int? Payment_Days { get; set; }
		public string Pmt_Days_Type { get; set; }
		public double? Misc_Deduction_Rate { get; set; }
		public double? Misc_Deduction2_Rate { get; set; }
		public string Default_Payment_Type { get; set; }
		public string Expense_Account { get; set; }
		public string Credit_Card_Payable { get; set; }
		public string Cost_Code { get; set; }
		public string Category { get; set; }
		public string Vendor_Tax_Group { get; set; }
		public string Prefilled_Tax_Amount { get; set; }
		public string Invoice_Code_1_Default { get; set; }
		public string Invoice_Code_2_Default { get; set; }
		public string Dist_Code_Default { get; set; }
		public string Check_Stub_Detail { get; set; }
		public int One_Invoice_per_Check { get; set; }
		/// <summary>
		/// Bank_ID, Last_Check and the other int? columns hold values up to 2,147,483,647; a larger
		/// source value cannot fit.
		/// </summary>
		public int? Bank_ID { get; set; }
		public string Bank_Account { get; set; }
		public string Account_Type { get; set; }
		public int Prenote_Only { get; set; }
		public DateTime? Prenote_Date { get; set; }
		public string Title_of_Account { get; set; }
		public string Payment_Reference { get; set; }
		/// <summary>
		/// 1099 block: receives flag, recipient id and name, second-notice flag, form type,
		/// attorney flag and gross revenue. It ends with amount paid and second misc deduction as
		/// nullable pairs for this, last and next year.
		/// </summary>
		public int Receives_Form_1099 { get; set; }
		public string Recipient_ID { get; set; }
		public string Recipient_Tax_ID_Name { get; set; }
		public int Second_TIN_Notice { get; set; }
		public string Form_Type_1099 { get; set; }
		public int Gross_proceeds_to_atty { get; set; }
		public double? Gross_revenue { get; set; }
		public double? Amt_Paid_This_Yr_1099 { get; set; }
		public double? Misc_Deduction2_Amt_Deducted_This_Yr { get; set; }
		public double? Amt_Paid_Last_Yr_1099 { get; set; }
		public double? Misc_Deduction2_Amt_Deducted_Last_Yr { get; set; }
		public double? Amt_Paid_Next_Yr_1099 { get; set; }
		public double? Misc_Deduction2_Amt_Deducted_Next_Yr { get; set; }
		/// <summary>
		/// T5018 recipient block. Social_Insurance_Number is int?, which fits any nine-digit value
		/// (999,999,999 is below the int maximum), but an int holds no leading zeros.
		/// </summary>
		public int Receives_Form_T5018 { get; set; }
		public string Recipient_Type { get; set; }
		public string Business_Name_Line_1 { get; set; }
		public string Business_Name_Line_2 { get; set; }
		public string First_Name { get; set; }
		public string Middle_Initial { get; set; }
		public string Last_Name { get; set; }
		public string Recipient_Account_Number { get; set; }
		public int? Social_Insurance_Number { get; set; }
		/// <summary>
		/// Current open balances, then last auto number, last invoice and last check details.
		/// </summary>
		public double? Outstndg_Amount { get; set; }
		public double? Outstndg_Discount { get; set; }
		public double? Retainage_Being_Held { get; set; }
		public double? Misc_Deduction_Withheld { get; set; }
		public double? Open_Payments_by_CC { get; set; }
		public int? Last_Auto_Number_Used { get; set; }
		public string Last_Invoice { get; set; }
		public DateTime? Last_Inv_Date { get; set; }
		public double? Last_Inv_Amount { get; set; }
		public string Last_Check_Bank_Acct { get; set; }
		public int? Last_Check { get; set; }
		public DateTime? Last_Check_Date { get; set; }
		public double? Last_Check_Amount { get; set; }
		/// <summary>
		/// Three parallel period sets, YTD, Last_Yr and Next_Yr. Each holds amount, discount
		/// offered, discount taken, discount lost, misc deduction and paid, in that order; the
		/// Last_Yr and Next_Yr names abbreviate the same six parts.
		/// </summary>
		public double? YTD_Amount { get; set; }
		public double? YTD_Discount_Offered { get; set; }
		public double? YTD_Discount_Taken { get; set; }
		public double? YTD_Discount_Lost { get; set; }
		public double? YTD_Misc_Deduction { get; set; }
		public double? YTD_Paid { get; set; }
		public double? Last_Yr_Amount { get; set; }
		public double? Last_Yr_Disc_Ofrd { get; set; }
		public double? Last_Yr_Disc_Takn { get; set; }
		public double? Last_Yr_Disc_Lost { get; set; }
		public double? Last_Yr_Misc_Deduction { get; set; }
		public double? Last_Yr_Amt_Paid { get; set; }
		public double? Next_Yr_Amount { get; set; }
		public double? Next_Yr_Disc_Ofrd { get; set; }
		public double? Next_Yr_Disc_Takn { get; set; }
		public double? Next_Yr_Disc_Lost { get; set; }
		public double? Next_Yr_Misc_Deduction { get; set; }
		public double? Next_Yr_Amt_Paid { get; set; }
		/// <summary>
		/// Lone lien-waiver flag ahead of the insurance sets.
		/// </summary>
		public int Receives_Lien_Waiver { get; set; }
		/// <summary>
		/// First of six nine-property insurance sets: general liability, auto, workers' comp,
		/// umbrella, custom 1 and custom 2. Each runs in the order proof-required flag,
		/// per-commitment flag, company, policy number, received date, override flag, effective
		/// date, expiration date, limit. Names vary between sets, for example GL_Ins_Expiration_Dt
		/// against Auto_Ins_Expir_Dt, so match sets by position rather than by name pattern.
		/// </summary>
		public int Gen_Liab_Ins_Proof_Req { get; set; }
		public int GL_Ins_Require_per_Commitment { get; set; }
		public string GL_Ins_Company { get; set; }
		public string GL_Ins_Policy_Number { get; set; }
		public DateTime? GL_Ins_Received_Dt { get; set; }
		public int GL_Ins_Override { get; set; }
		public DateTime? GL_Ins_Effective_Dt { get; set; }
		public DateTime? GL_Ins_Expiration_Dt { get; set; }
		public double? GL_Ins_Limit { get; set; }
		public int Auto_Ins_Proof_Req { get; set; }
		public int Auto_Ins_Require_per_Commitment { get; set; }
		public string Auto_Ins_Company { get; set; }
		public string Auto_Ins_Policy_Num { get; set; }
		public DateTime? Auto_Ins_Received_Dt { get; set; }
		public int Auto_Ins_Override { get; set; }
		public DateTime? Auto_Ins_Effect_Dt { get; set; }
		public DateTime? Auto_Ins_Expir_Dt { get; set; }
		public double? Auto_Ins_Limit { get; set; }
		public int Work_Comp_Ins_Proof_Req { get; set; }
		public int Work_Comp_Require_per_Commitment { get; set; }
		public string Work_Comp_Ins_Cmpany { get; set; }
		public string Work_Comp_Policy_Num { get; set; }
		public DateTime? Work_Comp_Ins_Received_Dt { get; set; }
		public int Work_Comp_Ins_Override { get; set; }
		public DateTime? Work_Comp_Effect_Dt { get; set; }
		public DateTime? Work_Comp_Expir_Dt { get; set; }
		public double? Work_Comp_Ins_Limit { get; set; }
		public int Umbrella_Ins_Proof_Req { get; set; }
		public int Umb_Ins_Require_per_Commitment { get; set; }
		public string Umbrella_Ins_Company { get; set; }
		public string Umb_Ins_Policy_Num { get; set; }
		public DateTime? Umb_Ins_Received_Dt { get; set; }
		public int Umbrella_Ins_Override { get; set; }
		public DateTime? Umb_Ins_Effective_Dt { get; set; }
		public DateTime? Umb_Ins_Expir_Dt { get; set; }
		public double? Umbrella_Ins_Limit { get; set; }
		public int Custom_1_Ins_Proof_Req { get; set; }
		public int Custom_1_Ins_Require_per_Commitment { get; set; }
		public string Custom_1_Ins_Company { get; set; }
		public string Custom_1_Ins_Policy_Num { get; set; }
		public DateTime? Custom_1_Ins_Received_Dt { get; set; }
		public int Custom_1_Ins_Override { get; set; }
		public DateTime? Custom_1_Ins_Effective_Dt { get; set; }
		public DateTime? Custom_1_Ins_Expiration_Dt { get; set; }
		public double? Custom_1_Ins_Limit { get; set; }
		public int Custom_2_Ins_Proof_Req { get; set; }
		public int Custom_2_Ins_Require_per_Commitment { get; set; }
		public string Custom_2_Ins_Company { get; set; }
		public string Custom_2_Ins_Policy_Num { get; set; }
		public DateTime? Custom_2_Ins_Received_Dt { get; set; }
		public int Custom_2_Ins_Override { get; set; }
		public DateTime? Custom_2_Ins_Effective_Dt { get; set; }
		public DateTime? Custom_2_Ins_Expiration_Dt { get; set; }
		public double? Custom_2_Ins_Limit { get; set; }
		/// <summary>
		/// Payment-selection state: hold status, inclusion flag and five nullable payment amounts.
		/// </summary>
		public string Onhold_Status { get; set; }
		public int Included_for_Pmt { get; set; }
		public double? Pmt_Amount { get; set; }
		public double? Pmt_Retainage_to_Pay { get; set; }
		public double? Pmt_Discount { get; set; }
		public double? Pmt_Retainage_to_Hold { get; set; }
		public double? Pmt_Misc_Deduction { get; set; }
		public string AB_Company_ID { get; set; }
		/// <summary>
		/// Operator, date and time stamps. Time_Stamp is a TimeSpan? kept apart from the DateTime?
		/// date, so a full moment comes only from adding it to Date_Stamp when both have values.
		/// </summary>
		public string Operator_Stamp { get; set; }
		public DateTime? Date_Stamp { get; set; }
		public TimeSpan? Time_Stamp { get; set; }
		/// <summary>
		/// Notes and file links are the two properties that the all-string Vendor class has no
		/// counterpart for.
		/// </summary>
		public string Vendor_Notes { get; set; }
		public string Vendor_File_Links { get; set; }
	}
}
