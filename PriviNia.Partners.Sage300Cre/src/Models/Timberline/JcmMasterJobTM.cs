/*
 * Holds one job's master record as a flat set of public read/write auto-properties on a subclass
 * of Sage300CreBase. It covers identity, address and contact text, status and checklist integers,
 * dates, billing, tax and account settings, lien-waiver settings for vendor types 1 to 4, and a
 * large grid of amounts. The amounts repeat across the period prefixes as they stand (JTD, YTD,
 * QTD, VELTEVEX, LM, NM, and for some groups WTD and LW) and across the labor, material,
 * subcontract, equipment, overhead and other categories. From Extras_Orig_Contract_Amount onward
 * the same grid repeats for extras. No member computes, checks or links any value, so each
 * property holds only what a caller last set, and totals can disagree with their parts.
 */
using System;
using System.Xml.Serialization;
using System.Data.Entity;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace PriviNia.Partners.Sage300Cre.Models.Timberline
{
    /// <summary>
    /// Overrides nothing from Sage300CreBase and adds no constructor or logic. A new instance
    /// therefore has null in every string, DateTime? and double? property, and 0 in every plain
    /// int. No attribute is applied to any member, so nothing marks a field as required, as a key
    /// or as length-limited.
    /// </summary>
    public class JcmMasterJobTm : Sage300CreBase
    {

        /// <summary>
        /// Job is a plain string, and no attribute or check marks it as an identifier. Null, empty,
        /// duplicate or over-long values pass through exactly as set.
        /// </summary>
        public string Job { get; set; }

        public string Description { get; set; }

        public string Address_1 { get; set; }

        public string Address_2 { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        /// <summary>
        /// Kept as a string, so a code such as 01234 keeps its leading zero where an int would drop
        /// it. No format is checked here.
        /// </summary>
        public string ZIP_Code { get; set; }

        public string Type { get; set; }

        /// <summary>
        /// Size is int?, unlike the plain int members below. This lets it tell "not set" (null)
        /// apart from a real 0.
        /// </summary>
        public int ? Size { get; set; }

        public string Unit_Description { get; set; }

        public string Security_ID { get; set; }

        /// <summary>
        /// All phone numbers are free text. No pattern, length or digit check is applied.
        /// </summary>
        public string Site_Phone { get; set; }

        public string Fax_Phone { get; set; }

        public string Misc_Phone { get; set; }

        public string Project_Manager { get; set; }

        public string Misc_Title_1 { get; set; }

        public string Misc_Title_2 { get; set; }

        public string Misc_Title_3 { get; set; }

        public string Misc_Title_4 { get; set; }

        public string Project_Manager_Email { get; set; }

        public string Superintendent_Email { get; set; }

        public string User_Def_Key_1 { get; set; }

        public string User_Def_Key_2 { get; set; }

        /// <summary>
        /// Any string is accepted. No list of allowed status values is enforced in this class.
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// Plain int rather than bool or int?, so any integer is accepted, not only 0 and 1. A new
        /// instance starts at 0, and a null source value has nowhere to go.
        /// </summary>
        public int Use_PJ_Change_Management { get; set; }

        /// <summary>
        /// Extras is a single string and is separate from the numeric Extras_ properties further
        /// down. Nothing here ties the two together.
        /// </summary>
        public string Extras { get; set; }

        /// <summary>
        /// Every date here is nullable, so null means no date rather than DateTime.MinValue. The
        /// estimated, revised and actual start and completion dates are stored independently, and
        /// nothing checks that a completion date falls on or after its start date.
        /// </summary>
        public DateTime? Estimated_Start_Date { get; set; }

        public DateTime? Estimated_Comp_Date { get; set; }

        public DateTime? Revised_Start_Date { get; set; }

        public DateTime? Revised_Comp_Date { get; set; }

        public DateTime? Actual_Start_Date { get; set; }

        public DateTime? Actual_Complete_Date { get; set; }

        public DateTime? Last_Cost_Update { get; set; }

        /// <summary>
        /// Twelve numbered int properties, Checklist_1 through Checklist_12, rather than a
        /// collection. Any code that loops over them must name each one, and adding a thirteenth
        /// needs a new property.
        /// </summary>
        public int Checklist_1 { get; set; }

        public int Checklist_2 { get; set; }

        public int Checklist_3 { get; set; }

        public int Checklist_4 { get; set; }

        public int Checklist_5 { get; set; }

        public int Checklist_6 { get; set; }

        public int Checklist_7 { get; set; }

        public int Checklist_8 { get; set; }

        public int Checklist_9 { get; set; }

        public int Checklist_10 { get; set; }

        public int Checklist_11 { get; set; }

        public int Checklist_12 { get; set; }

        /// <summary>
        /// AR_Customer and the Customer field further down are separate strings. Setting one does
        /// not change the other.
        /// </summary>
        public string AR_Customer { get; set; }

        public string Job_Tax_Group { get; set; }

        public string Billing_Method { get; set; }

        public string Billing_Level { get; set; }

        /// <summary>
        /// A second revenue account is declared later as Revenue_Account_165. The two hold separate
        /// values.
        /// </summary>
        public string Revenue_Account { get; set; }

        /// <summary>
        /// The type does not fix whether a percent is stored as 10 or as 0.10, and nothing here
        /// converts between the two. Callers must agree on the scale.
        /// </summary>
        public double ? Retainage_Percent { get; set; }

        public int Exempt_from_Finance_Charge { get; set; }

        /// <summary>
        /// Finance_Charge_Percentage and Finance_Charge_Flat_Rate can both be set at once. Nothing
        /// in this class uses Finance_Charge_Type to pick one or to clear the other.
        /// </summary>
        public string Finance_Charge_Type { get; set; }

        public double ? Finance_Charge_Percentage { get; set; }

        public double ? Finance_Charge_Flat_Rate { get; set; }

        public string Scope_of_Work { get; set; }

        public string Daily_Entry_Control { get; set; }

        public string Workers_Comp_Group { get; set; }

        public double ? Burden_Percent { get; set; }

        /// <summary>
        /// Work_State is separate from the job's address State above. The two may differ, and
        /// nothing copies one into the other.
        /// </summary>
        public string Work_State { get; set; }

        public string Work_Local { get; set; }

        public string Default_Revenue_Code { get; set; }

        public string Certified_Project { get; set; }

        /// <summary>
        /// Plain int, like the other yes/no-style members. Any integer is accepted and a new
        /// instance starts at 0.
        /// </summary>
        public int On_Hold { get; set; }

        public string Authorization { get; set; }

        public string Bank_Account { get; set; }

        /// <summary>
        /// Six tax-group strings follow, one for each cost category used throughout the amount grid
        /// below: labor, material, subcontract, equipment, overhead and other.
        /// </summary>
        public string Labor_Tax_Group { get; set; }

        public string Material_Tax_Group { get; set; }

        public string Subcontract_Tax_Group { get; set; }

        public string Equipment_Tax_Group { get; set; }

        public string Overhead_Tax_Group { get; set; }

        public string Other_Tax_Group { get; set; }

        public string Cost_Account_Group { get; set; }

        public string Cost_Account_Prefix { get; set; }

        public string Cost_Account { get; set; }

        public string Cost_of_Sales_Account { get; set; }

        /// <summary>
        /// The suffix keeps this C# name distinct from Revenue_Account above, because a class
        /// cannot declare two members with the same name. Renaming either one breaks every
        /// reference that uses the current spelling.
        /// </summary>
        public string Revenue_Account_165 { get; set; }

        public string Revenue_Recog_Method { get; set; }

        /// <summary>
        /// Vendor types 1 to 4 each have the same six members in the same order: two int switches
        /// (Produce and Use), two nullable minimum amounts, then two int requirements. Keep the
        /// four groups in step when changing one.
        /// </summary>
        public int Produce_Vendor_Type_1_Lien_Waiver { get; set; }

        public int Use_Vendor_Type_1_Commitment_LW_Amount { get; set; }

        /// <summary>
        /// Nullable, so a missing minimum (null) stays distinct from a minimum of 0. Nothing here
        /// compares either minimum against any amount.
        /// </summary>
        public double ? Min_Vendor_Type_1_Commitment_LW_Amount { get; set; }

        public double ? Min_Vendor_Type_1_LW_Amount { get; set; }

        public int Req_Vendor_Type_1_Certified_Rpts { get; set; }

        public int Req_Vendor_Type_1_Master_Approval { get; set; }

        public int Produce_Vendor_Type_2_Lien_Waiver { get; set; }

        public int Use_Vendor_Type_2_Commitment_LW_Amount { get; set; }

        public double ? Min_Vendor_Type_2_Commitment_LW_Amount { get; set; }

        public double ? Min_Vendor_Type_2_LW_Amount { get; set; }

        public int Req_Vendor_Type_2_Certified_Rpts { get; set; }

        public int Req_Vendor_Type_2_Master_Approval { get; set; }

        public int Produce_Vendor_Type_3_Lien_Waiver { get; set; }

        public int Use_Vendor_Type_3_Commitment_LW_Amount { get; set; }

        public double ? Min_Vendor_Type_3_Commitment_LW_Amount { get; set; }

        public double ? Min_Vendor_Type_3_LW_Amount { get; set; }

        public int Req_Vendor_Type_3_Certified_Rpts { get; set; }

        public int Req_Vendor_Type_3_Master_Approval { get; set; }

        public int Produce_Vendor_Type_4_Lien_Waiver { get; set; }

        public int Use_Vendor_Type_4_Commitment_LW_Amount { get; set; }

        public double ? Min_Vendor_Type_4_Commitment_LW_Amount { get; set; }

        public double ? Min_Vendor_Type_4_LW_Amount { get; set; }

        public int Req_Vendor_Type_4_Certified_Rpts { get; set; }

        public int Req_Vendor_Type_4_Master_Approval { get; set; }

        /// <summary>
        /// These three are strings, not DateTime. No parsing or validation happens here, so callers
        /// must convert them before comparing them as dates.
        /// </summary>
        public string Last_Day_of_Month { get; set; }

        public string LW_Conditional_Thru_Date { get; set; }

        public string LW_Uncond_Thru_Date { get; set; }

        public string Jurisdiction { get; set; }

        /// <summary>
        /// A free-text day value. No set of weekday names or numbers is enforced.
        /// </summary>
        public string Cert_Rpt_Week_Ending_Day { get; set; }

        /// <summary>
        /// Nullable double with no range check, so negative or very large tolerances are accepted
        /// as set.
        /// </summary>
        public double ? Master_Cmplnc_Tolerance { get; set; }

        /// <summary>
        /// The customer block repeats address and contact fields as separate strings. Nothing here
        /// fills it from AR_Customer or from the job's own address.
        /// </summary>
        public string Customer { get; set; }

        public string Customer_Name { get; set; }

        public string Customer_Address_1 { get; set; }

        public string Customer_Address_2 { get; set; }

        public string Customer_City { get; set; }

        public string Customer_State { get; set; }

        public string Customer_ZIP_Code { get; set; }

        public string Customer_Contact_1 { get; set; }

        public string Customer_Phone_1 { get; set; }

        public string Customer_FAX { get; set; }

        public string Bill_to_Address_1 { get; set; }

        public string Bill_to_Address_2 { get; set; }

        /// <summary>
        /// Bill_to_city and Bill_to_state use a lower-case c and s, unlike Customer_City and
        /// Customer_State. C# names are case-sensitive, so references must match this exact
        /// spelling.
        /// </summary>
        public string Bill_to_city { get; set; }

        public string Bill_to_state { get; set; }

        public string Bill_to_ZIP_Code { get; set; }

        public string Customer_Contact_2 { get; set; }

        public string Customer_Phone_2 { get; set; }

        public string Owner_Contract_ID { get; set; }

        public DateTime? Contract_Date { get; set; }

        /// <summary>
        /// A separate value from Retainage_Percent above. The suffix only keeps the name unique,
        /// and nothing copies between the two.
        /// </summary>
        public double ? Retainage_Percent_216 { get; set; }

        public string Contract_Type { get; set; }

        /// <summary>
        /// Revised_Contract_Amount is stored, not derived. With Original_Contract_Amount 100000 and
        /// JTD_Aprvd_Contract_Chgs 5000, the class does not produce 105000; it returns whatever was
        /// last set, or null.
        /// </summary>
        public double ? Original_Contract_Amount { get; set; }

        public double ? Potential_CO_Contract_Changes { get; set; }

        public double ? CO_Request_Contract_Changes { get; set; }

        public double ? Verbal_Okay_Contract_Changes { get; set; }

        public double ? JTD_Aprvd_Contract_Chgs { get; set; }

        public double ? Revised_Contract_Amount { get; set; }

        public double ? YTD_Aprvd_Contract_Chgs { get; set; }

        public double ? QTD_Aprvd_Contract_Chgs { get; set; }

        /// <summary>
        /// VELTEVEX is used as it stands. Across every amount group it sits in the same place in
        /// the period order, after QTD and before LM.
        /// </summary>
        public double ? VELTEVEX_Aprvd_Contract_Chgs { get; set; }

        public double ? LM_Aprvd_Contract_Chgs { get; set; }

        public double ? NM_Aprvd_Contract_Chgs { get; set; }

        /// <summary>
        /// Billing, retainage, payments and adjustments each use the same six period prefixes, from
        /// JTD to NM, with no WTD or LW member.
        /// </summary>
        public double ? JTD_Work_Billed { get; set; }

        public double ? YTD_Work_Billed { get; set; }

        public double ? QTD_Work_Billed { get; set; }

        public double ? VELTEVEX_Work_Billed { get; set; }

        public double ? LM_Work_Billed { get; set; }

        public double ? NM_Work_Billed { get; set; }

        public double ? JTD_Retainage_Held { get; set; }

        public double ? YTD_Retainage_Held { get; set; }

        public double ? QTD_Retainage_Held { get; set; }

        public double ? VELTEVEX_Retainage_Held { get; set; }

        public double ? LM_Retainage_Held { get; set; }

        public double ? NM_Retainage_Held { get; set; }

        public double ? JTD_Payments { get; set; }

        public double ? YTD_Payments { get; set; }

        public double ? QTD_Payments { get; set; }

        public double ? VELTEVEX_Payments { get; set; }

        public double ? LM_Payments { get; set; }

        public double ? NM_Payments { get; set; }

        public double ? JTD_Adjustment { get; set; }

        public double ? YTD_Adjustment { get; set; }

        public double ? QTD_Adjustment { get; set; }

        public double ? VELTEVEX_Adjustment { get; set; }

        public double ? LM_Adjustment { get; set; }

        public double ? NM_Adjustment { get; set; }

        /// <summary>
        /// Stored as set. It is not computed from work billed, retainage, payments or adjustments.
        /// </summary>
        public double ? Receivable_Balance { get; set; }

        /// <summary>
        /// Last_Draw is text, not a number or a date, so sorting it or comparing it numerically
        /// needs conversion first.
        /// </summary>
        public string Last_Draw { get; set; }

        /// <summary>
        /// Plain int with a default of 0. Any integer is accepted, not only 0 and 1.
        /// </summary>
        public int Orig_Estimate_Finalized { get; set; }

        public double ? Original_Estimate { get; set; }

        public double ? Pending_Estimate_Changes { get; set; }

        public double ? JTD_Aprvd_Estimate_Chgs { get; set; }

        /// <summary>
        /// Held independently of Original_Estimate and the change amounts. Nothing here adds them
        /// up.
        /// </summary>
        public double ? Total_Estimate { get; set; }

        public double ? YTD_Aprvd_Estimate_Chgs { get; set; }

        public double ? QTD_Aprvd_Estimate_Chgs { get; set; }

        public double ? VELTEVEX_Aprvd_Estimate_Chgs { get; set; }

        public double ? LM_Aprvd_Estimate_Chgs { get; set; }

        public double ? NM_Aprvd_Estimate_Chgs { get; set; }

        /// <summary>
        /// The commitment amounts have no period prefix. Revised_Commitment is not derived from the
        /// original, pending and approved amounts.
        /// </summary>
        public double ? Original_Commitment { get; set; }

        public double ? Pending_Commitment_Changes { get; set; }

        public double ? Approved_Commitment_Changes { get; set; }

        public double ? Revised_Commitment { get; set; }

        public double ? Commitment_Invoiced { get; set; }

        /// <summary>
        /// Cost and dollars paid use eight period prefixes, adding WTD and LW to the six used for
        /// billing. The Tax_on_ groups below repeat the same eight.
        /// </summary>
        public double ? JTD_Cost { get; set; }

        public double ? YTD_Cost { get; set; }

        public double ? QTD_Cost { get; set; }

        public double ? VELTEVEX_Cost { get; set; }

        public double ? LM_Cost { get; set; }

        /// <summary>
        /// All amounts are double?, which is binary floating point. For example, 0.1 + 0.2 gives
        /// 0.30000000000000004, so sums of these values may not compare equal to a stored total
        /// with ==.
        /// </summary>
        public double ? NM_Cost { get; set; }

        public double ? WTD_Cost { get; set; }

        public double ? LW_Cost { get; set; }

        public double ? Tax_on_JTD_Cost { get; set; }

        public double ? Tax_on_YTD_Cost { get; set; }

        public double ? Tax_on_QTD_Cost { get; set; }

        public double ? Tax_on_VELTEVEX_Cost { get; set; }

        public double ? Tax_on_LM_Cost { get; set; }

        public double ? Tax_on_NM_Cost { get; set; }

        public double ? Tax_on_WTD_Cost { get; set; }

        public double ? Tax_on_LW_Cost { get; set; }

        public double ? JTD_Dollars_Paid { get; set; }

        public double ? YTD_Dollars_Paid { get; set; }

        public double ? QTD_Dollars_Paid { get; set; }

        public double ? VELTEVEX_Dollars_Paid { get; set; }

        public double ? LM_Dollars_Paid { get; set; }

        public double ? NM_Dollars_Paid { get; set; }

        public double ? WTD_Dollars_Paid { get; set; }

        public double ? LW_Dollars_Paid { get; set; }

        public double ? Tax_on_JTD_Dollars_Paid { get; set; }

        public double ? Tax_on_YTD_Dollars_Paid { get; set; }

        public double ? Tax_on_QTD_Dollars_Paid { get; set; }

        public double ? Tax_on_VELTEVEX_Dollars_Paid { get; set; }

        public double ? Tax_on_LM_Dollars_Paid { get; set; }

        public double ? Tax_on_NM_Dollars_Paid { get; set; }

        /// <summary>
        /// This job-level name is also shortened (Dollars_Pd rather than Dollars_Paid). It is kept
        /// as spelled, unlike its neighbours.
        /// </summary>
        public double ? Tax_on_WTD_Dollars_Pd { get; set; }

        public double ? Tax_on_LW_Dollars_Paid { get; set; }

        /// <summary>
        /// Held as set. It is not summed from the Tax_on_ members above.
        /// </summary>
        public double ? Total_Tax_Amount { get; set; }

        /// <summary>
        /// Labor and equipment each carry a Units value next to their amount. Both are double?, and
        /// nothing in the type separates units from money.
        /// </summary>
        public double ? Total_Labor_Estimate { get; set; }

        public double ? Total_Labor_Units_Est { get; set; }

        public double ? Total_Material_Estimate { get; set; }

        public double ? Total_Subcontract_Est { get; set; }

        public double ? Total_Equipment_Estimate { get; set; }

        public double ? Total_Equipment_Units_Est { get; set; }

        public double ? Total_Overhead_Estimate { get; set; }

        public double ? Total_Other_Estimate { get; set; }

        public double ? Total_Labor_Commitment { get; set; }

        public double ? Total_Material_Commitment { get; set; }

        public double ? Total_Sub_Commitment { get; set; }

        public double ? Total_Equipment_Commitment { get; set; }

        public double ? Total_Overhead_Commitment { get; set; }

        public double ? Total_Other_Commitment { get; set; }

        /// <summary>
        /// The double underscore before the category name is part of the identifier and must be
        /// kept when referring to these members.
        /// </summary>
        public double ? Commitment_Invoiced__Labor { get; set; }

        public double ? Commitment_Invoiced__Material { get; set; }

        public double ? Commitment_Invoiced__Sub { get; set; }

        public double ? Commitment_Invoiced__Equipment { get; set; }

        public double ? Commitment_Invoiced__Overhead { get; set; }

        public double ? Commitment_Invoiced__Other { get; set; }

        /// <summary>
        /// JTD, VELTEVEX, LM and NM each break cost down into the six categories, plus units for
        /// labor and equipment. YTD and QTD have no per-category members.
        /// </summary>
        public double ? JTD_Labor_Cost { get; set; }

        public double ? JTD_Labor_Units { get; set; }

        public double ? JTD_Material_Cost { get; set; }

        public double ? JTD_Subcontract_Cost { get; set; }

        public double ? JTD_Equipment_Cost { get; set; }

        public double ? JTD_Equipment_Units { get; set; }

        public double ? JTD_Overhead_Cost { get; set; }

        public double ? JTD_Other_Cost { get; set; }

        public double ? VELTEVEX_Labor_Cost { get; set; }

        public double ? VELTEVEX_Labor_Units { get; set; }

        public double ? VELTEVEX_Material_Cost { get; set; }

        public double ? VELTEVEX_Subcontract_Cost { get; set; }

        public double ? VELTEVEX_Equipment_Cost { get; set; }

        public double ? VELTEVEX_Equipment_Units { get; set; }

        public double ? VELTEVEX_Overhead_Cost { get; set; }

        public double ? VELTEVEX_Other_Cost { get; set; }

        public double ? LM_Labor_Cost { get; set; }

        public double ? LM_Labor_Units { get; set; }

        public double ? LM_Material_Cost { get; set; }

        public double ? LM_Subcontract_Cost { get; set; }

        public double ? LM_Equipment_Cost { get; set; }

        public double ? LM_Equipment_Units { get; set; }

        public double ? LM_Overhead_Cost { get; set; }

        public double ? LM_Other_Cost { get; set; }

        public double ? NM_Labor_Cost { get; set; }

        public double ? NM_Labor_Units { get; set; }

        public double ? NM_Material_Cost { get; set; }

        public double ? NM_Subcontract_Cost { get; set; }

        public double ? NM_Equipment_Cost { get; set; }

        public double ? NM_Equipment_Units { get; set; }

        public double ? NM_Overhead_Cost { get; set; }

        public double ? NM_Other_Cost { get; set; }

        /// <summary>
        /// WTD appears per category only for labor and equipment, as both cost and units.
        /// </summary>
        public double ? WTD_Labor_Cost { get; set; }

        public double ? WTD_Labor_Units { get; set; }

        public double ? WTD_Equipment_Cost { get; set; }

        public double ? WTD_Equipment_Units { get; set; }

        /// <summary>
        /// Dollars paid by category exists only for JTD, unlike the period-wide dollars-paid
        /// members above.
        /// </summary>
        public double ? JTD_Labor_Dollars_Paid { get; set; }

        public double ? JTD_Material_Dollars_Paid { get; set; }

        public double ? JTD_Sub_Dollars_Paid { get; set; }

        public double ? JTD_Equipment_Dollars_Paid { get; set; }

        public double ? JTD_Overhead_Dollars_Paid { get; set; }

        public double ? JTD_Other_Dollars_Paid { get; set; }

        public DateTime? Date_of_Last_Report { get; set; }

        /// <summary>
        /// The scale is not fixed by the type, and nothing here checks that the value stays between
        /// 0 and 100 or between 0 and 1.
        /// </summary>
        public double ? Percent_Complete { get; set; }

        public double ? Msc_Job_Amt_1 { get; set; }

        public double ? Msc_Job_Amt_2 { get; set; }

        public double ? Msc_Job_Amt_3 { get; set; }

        public double ? Stored_Material { get; set; }

        public double ? Cost_At_Comp { get; set; }

        public double ? Cost_To_Comp { get; set; }

        public double ? Lab_Hrs_To_Comp { get; set; }

        public double ? Msc_CC_Amt_5 { get; set; }

        public double ? Msc_CC_Amt_6 { get; set; }

        public double ? Msc_Cat_Amt_1 { get; set; }

        public double ? Msc_Cat_Amt_2 { get; set; }

        public double ? Msc_Cat_Amt_3 { get; set; }

        public double ? Msc_Cat_Amt_4 { get; set; }

        /// <summary>
        /// Six numbered custom totals, Custom_Total_1_Total through Custom_Total_6_Total. Setting
        /// any of them does not touch Last_Custom_Total_Update.
        /// </summary>
        public double ? Custom_Total_1_Total { get; set; }

        public double ? Custom_Total_2_Total { get; set; }

        public double ? Custom_Total_3_Total { get; set; }

        public double ? Custom_Total_4_Total { get; set; }

        public double ? Custom_Total_5_Total { get; set; }

        public double ? Custom_Total_6_Total { get; set; }

        /// <summary>
        /// The only update date for custom totals on this class. Nothing here sets it
        /// automatically.
        /// </summary>
        public DateTime? Last_Custom_Total_Update { get; set; }

        /// <summary>
        /// From here the Extras fields mirror the job-level fields above, with some names
        /// shortened, for example Extras_VELTEVEX_Cst and Tax_on_Extras_WTD_DP. The shortened names are
        /// the stored names and must not be normalised.
        /// </summary>
        public double ? Extras_Orig_Contract_Amount { get; set; }

        /// <summary>
        /// The extras change-order amounts sit in the same order as the job-level contract changes
        /// above, so a mapping that pairs the two blocks by position stays aligned.
        /// </summary>
        public double ? Extras_Potential_CO_Contract_Changes { get; set; }

        public double ? Extras_CO_Request_Contract_Changes { get; set; }

        public double ? Extras_Verbal_Okay_Contract_Changes { get; set; }

        /// <summary>
        /// Shortened to Cntrc here while the job-level counterpart spells Contract in full.
        /// References must use this exact spelling.
        /// </summary>
        public double ? Extras_JTD_Aprvd_Cntrc_Chgs { get; set; }

        public double ? Extras_Revised_Contract_Amt { get; set; }

        public double ? Extras_YTD_Aprvd_Cntrc_Chgs { get; set; }

        public double ? Extras_QTD_Aprvd_Cntrc_Chgs { get; set; }

        public double ? Extras_VELTEVEX_Aprvd_Cntrc_Chgs { get; set; }

        public double ? Extras_LM_Aprvd_Cntrc_Chgs { get; set; }

        public double ? Extras_NM_Aprvd_Cntrc_Chgs { get; set; }

        public double ? Extras_JTD_Work_Billed { get; set; }

        public double ? Extras_YTD_Work_Billed { get; set; }

        public double ? Extras_QTD_Work_Billed { get; set; }

        public double ? Extras_VELTEVEX_Work_Billed { get; set; }

        public double ? Extras_LM_Work_Billed { get; set; }

        public double ? Extras_NM_Work_Billed { get; set; }

        public double ? Extras_JTD_Retainage_Held { get; set; }

        public double ? Extras_YTD_Retainage_Held { get; set; }

        public double ? Extras_QTD_Retainage_Held { get; set; }

        public double ? Extras_VELTEVEX_Retainage_Held { get; set; }

        public double ? Extras_LM_Retainage_Held { get; set; }

        public double ? Extras_NM_Retainage_Held { get; set; }

        public double ? Extras_JTD_Payments { get; set; }

        public double ? Extras_YTD_Payments { get; set; }

        public double ? Extras_QTD_Payments { get; set; }

        public double ? Extras_VELTEVEX_Payments { get; set; }

        public double ? Extras_LM_Payments { get; set; }

        public double ? Extras_NM_Payments { get; set; }

        public double ? Extras_JTD_Adjustment { get; set; }

        public double ? Extras_YTD_Adjustment { get; set; }

        public double ? Extras_QTD_Adjustment { get; set; }

        public double ? Extras_VELTEVEX_Adjustment { get; set; }

        public double ? Extras_LM_Adjustment { get; set; }

        public double ? Extras_NM_Adjustment { get; set; }

        /// <summary>
        /// Extras_Billing_Balance is the extras counterpart to Receivable_Balance despite the
        /// different name. It is stored, not derived.
        /// </summary>
        public double ? Extras_Billing_Balance { get; set; }

        public double ? Extras_Original_Estimate { get; set; }

        public double ? Extras_Pndng_Estimate_Chgs { get; set; }

        public double ? Extras_JTD_Aprvd_Est_Chgs { get; set; }

        public double ? Extras_Total_Estimate { get; set; }

        public double ? Extras_YTD_Aprvd_Est_Chgs { get; set; }

        public double ? Extras_QTD_Aprvd_Est_Chgs { get; set; }

        public double ? Extras_VELTEVEX_Aprvd_Est_Chgs { get; set; }

        public double ? Extras_LM_Aprvd_Est_Chgs { get; set; }

        public double ? Extras_NM_Aprvd_Est_Chgs { get; set; }

        /// <summary>
        /// This group and several estimate and commitment totals below use the singular Extra_
        /// prefix, while most of the block uses Extras_. A search for "Extras_" alone misses them.
        /// </summary>
        public double ? Extra_Original_Commitment { get; set; }

        public double ? Extra_Pending_Commitment_Changes { get; set; }

        public double ? Extra_Approved_Commitment_Changes { get; set; }

        public double ? Extra_Revised_Commitment { get; set; }

        public double ? Extra_Commitment_Invoiced { get; set; }

        public double ? Extras_JTD_Cost { get; set; }

        public double ? Extras_YTD_Cost { get; set; }

        public double ? Extras_QTD_Cost { get; set; }

        public double ? Extras_VELTEVEX_Cst { get; set; }

        public double ? Extras_LM_Cost { get; set; }

        public double ? Extras_NM_Cost { get; set; }

        public double ? Extras_WTD_Cost { get; set; }

        public double ? Extras_LW_Cost { get; set; }

        public double ? Tax_on_Extras_JTD_Cost { get; set; }

        public double ? Tax_on_Extras_YTD_Cost { get; set; }

        public double ? Tax_on_Extras_QTD_Cost { get; set; }

        public double ? Tax_on_Extras_VELTEVEX_Cst { get; set; }

        public double ? Tax_on_Extras_LM_Cost { get; set; }

        public double ? Tax_on_Extras_NM_Cost { get; set; }

        public double ? Tax_on_Extras_WTD_Cost { get; set; }

        public double ? Tax_on_Extras_LW_Cost { get; set; }

        public double ? Extras_JTD_Dollars_Paid { get; set; }

        public double ? Extras_YTD_Dollars_Paid { get; set; }

        public double ? Extras_QTD_Dollars_Paid { get; set; }

        public double ? Extras_VELTEVEX_Dollars_Paid { get; set; }

        public double ? Extras_LM_Dollars_Paid { get; set; }

        public double ? Extras_NM_Dollars_Paid { get; set; }

        public double ? Extras_WTD_Dollars_Paid { get; set; }

        public double ? Extras_LW_Dollars_Paid { get; set; }

        public double ? Tax_on_Extras_JTD_Dollrs_Pd { get; set; }

        public double ? Tax_on_Extras_YTD_Dollrs_Pd { get; set; }

        public double ? Tax_on_Extras_QTD_Dollrs_Pd { get; set; }

        public double ? Tax_on_Extras_VELTEVEX_Dollrs_Pd { get; set; }

        public double ? Tax_on_Extras_LM_Dollrs_Pd { get; set; }

        public double ? Tax_on_Extras_NM_Dollrs_Pd { get; set; }

        public double ? Tax_on_Extras_WTD_DP { get; set; }

        public double ? Tax_on_Extras_LW_DP { get; set; }

        /// <summary>
        /// Held as set. It is not summed from the Tax_on_Extras_ members.
        /// </summary>
        public double ? Extras_Total_Tax_Amount { get; set; }

        public double ? Extras_Total_Labor_Estimate { get; set; }

        public double ? Extras_Total_Labor_Unts_Est { get; set; }

        public double ? Extras_Total_Material_Est { get; set; }

        /// <summary>
        /// Sub here corresponds to Subcontract in the job-level name Total_Subcontract_Est. The two
        /// are separate properties holding separate values.
        /// </summary>
        public double ? Extra_Total_Sub_Estimate { get; set; }

        public double ? Extra_Total_Equipment_Estimate { get; set; }

        public double ? Extra_Total_Equipment_Units_Est { get; set; }

        public double ? Extra_Total_Overhead_Est { get; set; }

        public double ? Extra_Total_Other_Estimate { get; set; }

        public double ? Extra_Total_Labor_Commitment { get; set; }

        public double ? Extra_Total_Mat_Commitment { get; set; }

        public double ? Extra_Total_Sub_Commitment { get; set; }

        public double ? Extra_Total_Equipment_Commitment { get; set; }

        public double ? Extra_Total_Overhead_Commitment { get; set; }

        public double ? Extra_Total_Other_Commitment { get; set; }

        /// <summary>
        /// Inv is the shortened form of Invoiced, and the double underscore is kept as in the
        /// job-level group.
        /// </summary>
        public double ? Extra_Commitment_Inv__Labor { get; set; }

        public double ? Extra_Commitment_Inv__Material { get; set; }

        public double ? Extra_Commitment_Inv__Sub { get; set; }

        public double ? Extra_Commitment_Inv__Equipment { get; set; }

        public double ? Extra_Commitment_Inv__Overhead { get; set; }

        public double ? Extra_Commitment_Inv__Other { get; set; }

        /// <summary>
        /// The per-category extras cost groups follow the same period set as the job-level ones:
        /// JTD, VELTEVEX, LM and NM, with WTD only for labor and equipment.
        /// </summary>
        public double ? Extras_JTD_Labor_Cost { get; set; }

        public double ? Extras_JTD_Labor_Units { get; set; }

        public double ? Extras_JTD_Material_Cost { get; set; }

        public double ? Extras_JTD_Sub_Cost { get; set; }

        public double ? Extras_JTD_Equipment_Cost { get; set; }

        public double ? Extras_JTD_Equipment_Units { get; set; }

        public double ? Extras_JTD_Overhead_Cost { get; set; }

        public double ? Extras_JTD_Other_Cost { get; set; }

        public double ? Extras_VELTEVEX_Labor_Cost { get; set; }

        public double ? Extras_VELTEVEX_Labor_Units { get; set; }

        public double ? Extras_VELTEVEX_Material_Cost { get; set; }

        public double ? Extras_VELTEVEX_Sub_Cost { get; set; }

        public double ? Extras_VELTEVEX_Equipment_Cost { get; set; }

        public double ? Extras_VELTEVEX_Equipment_Units { get; set; }

        public double ? Extras_VELTEVEX_Overhead_Cost { get; set; }

        public double ? Extras_VELTEVEX_Other_Cost { get; set; }

        public double ? Extras_LM_Labor_Cost { get; set; }

        public double ? Extras_LM_Labor_Units { get; set; }

        public double ? Extras_LM_Material_Cost { get; set; }

        public double ? Extras_LM_Sub_Cost { get; set; }

        public double ? Extras_LM_Equipment_Cost { get; set; }

        public double ? Extras_LM_Equipment_Units { get; set; }

        public double ? Extras_LM_Overhead_Cost { get; set; }

        public double ? Extras_LM_Other_Cost { get; set; }

        public double ? Extras_NM_Labor_Cost { get; set; }

        public double ? Extras_NM_Labor_Units { get; set; }

        public double ? Extras_NM_Material_Cost { get; set; }

        public double ? Extras_NM_Sub_Cost { get; set; }

        public double ? Extras_NM_Equipment_Cost { get; set; }

        public double ? Extras_NM_Equipment_Units { get; set; }

        public double ? Extras_NM_Overhead_Cost { get; set; }

        public double ? Extras_NM_Other_Cost { get; set; }

        public double ? Extras_WTD_Labor_Cost { get; set; }

        public double ? Extras_WTD_Labor_Units { get; set; }

        public double ? Extras_WTD_Equipment_Cost { get; set; }

        public double ? Extras_WTD_Equipment_Units { get; set; }

        /// <summary>
        /// Extras dollars paid by category, like its job-level counterpart, exists only for JTD.
        /// The names use the shortened Dllrs, and Mat and Ovrhd in places.
        /// </summary>
        public double ? Extras_JTD_Labor_Dllrs_Paid { get; set; }

        public double ? Extras_JTD_Mat_Dllrs_Paid { get; set; }

        public double ? Extras_JTD_Sub_Dllrs_Paid { get; set; }

        public double ? Extras_JTD_Equipment_Dllrs_Paid { get; set; }

        public double ? Extras_JTD_Ovrhd_Dllrs_Paid { get; set; }

        public double ? Extras_JTD_Other_Dllrs_Paid { get; set; }

        /// <summary>
        /// The prefix here is Msc_Extra_, not Extras_Msc_ as on the members that follow. Both
        /// spellings are kept as declared.
        /// </summary>
        public double ? Msc_Extra_Amt_1 { get; set; }

        public double ? Msc_Extra_Amt_2 { get; set; }

        public double ? Msc_Extra_Amt_3 { get; set; }

        public double ? Extras_Stored_Material { get; set; }

        public double ? Extras_Cost_At_Comp { get; set; }

        public double ? Extras_Cost_To_Comp { get; set; }

        public double ? Extras_Lab_Hrs_To_Comp { get; set; }

        public double ? Extras_Msc_CC_Amt_5 { get; set; }

        public double ? Extras_Msc_CC_Amt_6 { get; set; }

        public double ? Extras_Msc_Cat_Amt_1 { get; set; }

        public double ? Extras_Msc_Cat_Amt_2 { get; set; }

        public double ? Extras_Msc_Cat_Amt_3 { get; set; }

        public double ? Extras_Msc_Cat_Amt_4 { get; set; }

        /// <summary>
        /// The extras custom totals have no update date of their own. The only one on the class is
        /// Last_Custom_Total_Update.
        /// </summary>
        public double ? Extras_Custom_Total_1_Total { get; set; }

        public double ? Extras_Custom_Total_2_Total { get; set; }

        public double ? Extras_Custom_Total_3_Total { get; set; }

        public double ? Extras_Custom_Total_4_Total { get; set; }

        public double ? Extras_Custom_Total_5_Total { get; set; }

        public double ? Extras_Custom_Total_6_Total { get; set; }

        /// <summary>
        /// Nothing in this class sets the stamp fields when other properties change. They hold
        /// whatever a caller assigns.
        /// </summary>
        public string Operator_Stamp { get; set; }

        /// <summary>
        /// The date is a DateTime? but Time_Stamp is a string. Getting a single point in time means
        /// parsing the string and combining it with the date.
        /// </summary>
        public DateTime? Date_Stamp { get; set; }

        public string Time_Stamp { get; set; }

        /// <summary>
        /// Notes and file links are each one free-text string with no length limit here. Nothing
        /// splits Job_File_Links into separate links.
        /// </summary>
        public string Job_Notes { get; set; }

        public string Job_File_Links { get; set; }

    }
}
