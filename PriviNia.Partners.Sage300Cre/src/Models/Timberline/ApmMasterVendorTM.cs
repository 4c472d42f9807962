/*
 * Holds one vendor master record as a flat set of properties on top of the keys and timestamps
 * that Sage300CreBase supplies. It has no logic of its own: every property is an auto-implemented
 * get/set, so values are exactly what callers assign. Nullable types mark values that may be
 * absent, while plain int fields always hold a number and default to 0. Related data sits in
 * parallel groups, such as three year buckets of totals and six insurance blocks sharing one
 * layout.
 */
using System;

namespace PriviNia.Partners.Sage300Cre.Models.Timberline
{
    /// <summary>
    /// Inherits ServiceDbId, OrganizationId, Id and the other base fields, so those are not
    /// repeated here.
    /// </summary>
    public class ApmMasterVendorTm : Sage300CreBase
    {
        public string Vendor { get; set; }

        public string Name { get; set; }

        public string Address_1 { get; set; }

        public string Address_2 { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        /// <summary>
        /// ZIP is a string, so leading zeros and postal codes containing letters are kept as typed.
        /// </summary>
        public string ZIP { get; set; }

        public string Telephone { get; set; }

        public string Fax_Number { get; set; }

        /// <summary>
        /// The two contacts are flat numbered property sets rather than a collection, so adding a
        /// third contact means adding four new properties.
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
        /// Inactive is a non-nullable int: an unset value reads as 0, and nothing here limits it to
        /// 0 or 1.
        /// </summary>
        public int Inactive { get; set; }

        /// <summary>
        /// Discount_Percent, Discount_Days and Payment_Days are nullable, so null (no value) stays
        /// distinct from a value of 0.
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

        /// <summary>
        /// Despite the amount-like name this is a string, so any arithmetic needs the caller to
        /// parse it first.
        /// </summary>
        public string Prefilled_Tax_Amount { get; set; }

        public string Invoice_Code_1_Default { get; set; }

        public string Invoice_Code_2_Default { get; set; }

        public string Dist_Code_Default { get; set; }

        public string Check_Stub_Detail { get; set; }

        /// <summary>
        /// Like the other plain int fields, this reads as 0 when not set.
        /// </summary>
        public int One_Invoice_per_Check { get; set; }

        public int? Bank_ID { get; set; }

        public string Bank_Account { get; set; }

        public string Account_Type { get; set; }

        public int Prenote_Only { get; set; }

        /// <summary>
        /// A DateTime? here carries no time zone rule of its own; its Kind is whatever the setter
        /// gave it.
        /// </summary>
        public DateTime? Prenote_Date { get; set; }

        public string Title_of_Account { get; set; }

        public string Payment_Reference { get; set; }

        public int Receives_Form_1099 { get; set; }

        public string Recipient_ID { get; set; }

        public string Recipient_Tax_ID_Name { get; set; }

        public int Second_TIN_Notice { get; set; }

        public string Form_Type_1099 { get; set; }

        public int Gross_proceeds_to_atty { get; set; }

        public double? Gross_revenue { get; set; }

        /// <summary>
        /// The 1099 amounts come in This, Last and Next year pairs, each pairing a paid amount with
        /// a second-deduction amount.
        /// </summary>
        public double? Amt_Paid_This_Yr_1099 { get; set; }

        public double? Misc_Deduction2_Amt_Deducted_This_Yr { get; set; }

        public double? Amt_Paid_Last_Yr_1099 { get; set; }

        public double? Misc_Deduction2_Amt_Deducted_Last_Yr { get; set; }

        public double? Amt_Paid_Next_Yr_1099 { get; set; }

        public double? Misc_Deduction2_Amt_Deducted_Next_Yr { get; set; }

        public int Receives_Form_T5018 { get; set; }

        public string Recipient_Type { get; set; }

        public string Business_Name_Line_1 { get; set; }

        public string Business_Name_Line_2 { get; set; }

        public string First_Name { get; set; }

        public string Middle_Initial { get; set; }

        public string Last_Name { get; set; }

        public string Recipient_Account_Number { get; set; }

        /// <summary>
        /// As int?, a stored number keeps no leading zeros and cannot exceed 2,147,483,647, so it
        /// has at most ten digits.
        /// </summary>
        public int? Social_Insurance_Number { get; set; }

        /// <summary>
        /// Money values use double?, which is binary floating point, so a decimal amount such as
        /// 0.1 is held as the nearest binary value and sums can differ in the last digits.
        /// </summary>
        public double? Outstndg_Amount { get; set; }

        public double? Outstndg_Discount { get; set; }

        public double? Retainage_Being_Held { get; set; }

        public double? Misc_Deduction_Withheld { get; set; }

        public double? Open_Payments_by_CC { get; set; }

        public int? Last_Auto_Number_Used { get; set; }

        /// <summary>
        /// Last_Invoice is text while Last_Check is int?, so check numbers must be whole numbers
        /// within int range.
        /// </summary>
        public string Last_Invoice { get; set; }

        public DateTime? Last_Inv_Date { get; set; }

        public double? Last_Inv_Amount { get; set; }

        public string Last_Check_Bank_Acct { get; set; }

        public int? Last_Check { get; set; }

        public DateTime? Last_Check_Date { get; set; }

        public double? Last_Check_Amount { get; set; }

        /// <summary>
        /// Totals are kept in three buckets, YTD, Last_Yr and Next_Yr, each with the same six
        /// measures; the abbreviations differ between buckets (Discount_Offered versus Disc_Ofrd).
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

        public int Receives_Lien_Waiver { get; set; }

        /// <summary>
        /// Six insurance blocks follow, GL, Auto, Work_Comp, Umbrella, Custom_1 and Custom_2, each
        /// with proof and per-commitment ints, company, policy number, received, effective and
        /// expiration dates, an override int and a limit.
        /// </summary>
        public int Gen_Liab_Ins_Proof_Req { get; set; }

        public int GL_Ins_Require_per_Commitment { get; set; }

        public string GL_Ins_Company { get; set; }

        public string GL_Ins_Policy_Number { get; set; }

        public DateTime? GL_Ins_Received_Dt { get; set; }

        public int GL_Ins_Override { get; set; }

        public DateTime? GL_Ins_Effective_Dt { get; set; }

        /// <summary>
        /// Effective and expiration dates are separate nullable values, and nothing here checks
        /// that one comes before the other.
        /// </summary>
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

        /// <summary>
        /// Spellings differ from block to block (Cmpany, Effect_Dt, Expir_Dt, the Umb_ prefix), so
        /// code naming these properties must use each one as written.
        /// </summary>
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
        /// Onhold_Status is free text, and the model imposes no set of allowed values.
        /// </summary>
        public string Onhold_Status { get; set; }

        /// <summary>
        /// Included_for_Pmt is a plain int, while the five Pmt_ amounts are nullable and stay null
        /// until set.
        /// </summary>
        public int Included_for_Pmt { get; set; }

        public double? Pmt_Amount { get; set; }

        public double? Pmt_Retainage_to_Pay { get; set; }

        public double? Pmt_Discount { get; set; }

        public double? Pmt_Retainage_to_Hold { get; set; }

        public double? Pmt_Misc_Deduction { get; set; }

        public string AB_Company_ID { get; set; }

        public string Operator_Stamp { get; set; }

        /// <summary>
        /// The stamp is split: Date_Stamp is a DateTime? and Time_Stamp a separate string, so a
        /// full moment needs the caller to combine both.
        /// </summary>
        public DateTime? Date_Stamp { get; set; }

        public string Time_Stamp { get; set; }

        /// <summary>
        /// Notes and file links are single strings, and unlike the base Id no length limit is set
        /// on them.
        /// </summary>
        public string Vendor_Notes { get; set; }

        public string Vendor_File_Links { get; set; }
    }
}
