/*
 * Holds one row of values as a flat set of public auto-properties, with no behavior of its own
 * beyond whatever Sage300CreBase supplies. Members can be read and written in any order, and
 * nothing validates, rounds or recalculates a value when it is set. Amounts, units and percentages
 * are nullable doubles and most dates are nullable DateTime, so a missing value stays null instead
 * of becoming zero. Totals sit beside the columns they summarize but are never derived from them
 * here, so a caller that changes a part must also set the matching total itself.
 */
using System;

namespace PriviNia.Partners.Sage300Cre.Models.Timberline
{
    /// <summary>
    /// Declares no constructor, so every member starts at its type default: null for the strings
    /// and nullable members, and 0 for the one plain Int32.
    /// </summary>
    public class JcmMasterExtraTm : Sage300CreBase
    {
        /// <summary>
        /// Job and Extra are plain strings with no format or presence check here, and a new
        /// instance leaves both null.
        /// </summary>
        public string Job { get; set; }
        public string Extra { get; set; }
        public string Description { get; set; }
        public string Address_1 { get; set; }
        public string Address_2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string ZIP_Code { get; set; }
        /// <summary>
        /// Status accepts any text, including null or an empty string, because no allowed set of
        /// values is enforced in this class.
        /// </summary>
        public string Status { get; set; }
        /// <summary>
        /// This is the only non-nullable number, so an unset value reads as 0 and cannot be told
        /// apart from an explicit 0.
        /// </summary>
        public Int32 Exempt_from_Finance_Charge { get; set; }
        /// <summary>
        /// The type, percentage and flat rate are independent, so both rates may hold values at
        /// once, and nothing here decides which one applies.
        /// </summary>
        public string Finance_Charge_Type { get; set; }
        public double? Finance_Charge_Percentage { get; set; }
        public double? Finance_Charge_Flat_Rate { get; set; }
        /// <summary>
        /// The estimated, revised and actual date pairs are stored separately with no ordering
        /// check, so a completion date may come before its start date.
        /// </summary>
        public DateTime? Estimated_Start_Date { get; set; }
        public DateTime? Estimated_Comp_Date { get; set; }
        public DateTime? Revised_Start_Date { get; set; }
        public DateTime? Revised_Comp_Date { get; set; }
        public DateTime? Actual_Start_Date { get; set; }
        public DateTime? Actual_Complete_Date { get; set; }
        public DateTime? Last_Cost_Update { get; set; }
        public double? Original_Contract_Amount { get; set; }
        public double? Potential_CO_Contract_Changes { get; set; }
        public double? CO_Request_Contract_Changes { get; set; }
        public double? Verbal_Okay_Contract_Changes { get; set; }
        /// <summary>
        /// Each measure comes in a family of period columns sharing a suffix (JTD, YTD, QTD, VELTEVEX,
        /// LM, NM, and for costs and dollars paid also WTD and LW). They are stored as read and are
        /// not recomputed from one another here, so changing one leaves the rest of its family as
        /// it was.
        /// </summary>
        public double? JTD_Aprvd_Contract_Chgs { get; set; }
        /// <summary>
        /// Stored in its own right rather than computed. For example, setting
        /// Original_Contract_Amount to 100000 and JTD_Aprvd_Contract_Chgs to 5000 leaves this at
        /// its previous value, which is null on a new instance, not 105000.
        /// </summary>
        public double? Revised_Contract_Amount { get; set; }
        public double? YTD_Aprvd_Contract_Chgs { get; set; }
        public double? QTD_Aprvd_Contract_Chgs { get; set; }
        public double? VELTEVEX_Aprvd_Contract_Chgs { get; set; }
        public double? LM_Aprvd_Contract_Chgs { get; set; }
        public double? NM_Aprvd_Contract_Chgs { get; set; }
        public double? JTD_Work_Billed { get; set; }
        public double? YTD_Work_Billed { get; set; }
        public double? QTD_Work_Billed { get; set; }
        public double? VELTEVEX_Work_Billed { get; set; }
        public double? LM_Work_Billed { get; set; }
        public double? NM_Work_Billed { get; set; }
        public double? JTD_Retainage_Held { get; set; }
        public double? YTD_Retainage_Held { get; set; }
        public double? QTD_Retainage_Held { get; set; }
        public double? VELTEVEX_Retainage_Held { get; set; }
        public double? LM_Retainage_Held { get; set; }
        public double? NM_Retainage_Held { get; set; }
        public double? JTD_Payments { get; set; }
        public double? YTD_Payments { get; set; }
        public double? QTD_Payments { get; set; }
        public double? VELTEVEX_Payments { get; set; }
        public double? LM_Payments { get; set; }
        public double? NM_Payments { get; set; }
        public double? JTD_Adjustment { get; set; }
        public double? YTD_Adjustment { get; set; }
        public double? QTD_Adjustment { get; set; }
        public double? VELTEVEX_Adjustment { get; set; }
        public double? LM_Adjustment { get; set; }
        public double? NM_Adjustment { get; set; }
        /// <summary>
        /// Kept independent of the billed, retainage, payment and adjustment columns, so updating
        /// those does not move this balance.
        /// </summary>
        public double? Billing_Balance { get; set; }
        /// <summary>
        /// Held as text rather than as a number, so it takes no part in any arithmetic on the
        /// amount columns.
        /// </summary>
        public string Last_Draw { get; set; }
        public double? Original_Estimate { get; set; }
        public double? Pending_Estimate_Changes { get; set; }
        public double? JTD_Aprvd_Estimate_Chgs { get; set; }
        /// <summary>
        /// Not recalculated from Original_Estimate and the approved estimate changes; a caller must
        /// set it alongside them.
        /// </summary>
        public double? Total_Estimate { get; set; }
        public double? YTD_Aprvd_Estimate_Chgs { get; set; }
        public double? QTD_Aprvd_Estimate_Chgs { get; set; }
        public double? VELTEVEX_Aprvd_Estimate_Chgs { get; set; }
        public double? LM_Aprvd_Estimate_Chgs { get; set; }
        public double? NM_Aprvd_Estimate_Chgs { get; set; }
        public double? Original_Commitment { get; set; }
        public double? Pending_Commitment_Changes { get; set; }
        public double? Approved_Commitment_Changes { get; set; }
        /// <summary>
        /// Not recalculated from Original_Commitment and Approved_Commitment_Changes, and
        /// Commitment_Invoiced is likewise separate.
        /// </summary>
        public double? Revised_Commitment { get; set; }
        public double? Commitment_Invoiced { get; set; }
        public double? JTD_Cost { get; set; }
        public double? YTD_Cost { get; set; }
        public double? QTD_Cost { get; set; }
        public double? VELTEVEX_Cost { get; set; }
        public double? LM_Cost { get; set; }
        public double? NM_Cost { get; set; }
        public double? WTD_Cost { get; set; }
        public double? LW_Cost { get; set; }
        /// <summary>
        /// Each Tax_on_ column pairs with the base column of the same period, for example
        /// Tax_on_VELTEVEX_Cost with VELTEVEX_Cost.
        /// </summary>
        public double? Tax_on_JTD_Cost { get; set; }
        public double? Tax_on_YTD_Cost { get; set; }
        public double? Tax_on_QTD_Cost { get; set; }
        public double? Tax_on_VELTEVEX_Cost { get; set; }
        public double? Tax_on_LM_Cost { get; set; }
        public double? Tax_on_NM_Cost { get; set; }
        public double? Tax_on_WTD_Cost { get; set; }
        public double? Tax_on_LW_Cost { get; set; }
        public double? JTD_Dollars_Paid { get; set; }
        public double? YTD_Dollars_Paid { get; set; }
        public double? QTD_Dollars_Paid { get; set; }
        public double? VELTEVEX_Dollars_Paid { get; set; }
        public double? LM_Dollars_Paid { get; set; }
        public double? NM_Dollars_Paid { get; set; }
        public double? WTD_Dollars_Paid { get; set; }
        public double? LW_Dollars_Paid { get; set; }
        public double? Tax_on_JTD_Dollars_Paid { get; set; }
        public double? Tax_on_YTD_Dollars_Paid { get; set; }
        public double? Tax_on_QTD_Dollars_Paid { get; set; }
        public double? Tax_on_VELTEVEX_Dollars_Paid { get; set; }
        public double? Tax_on_LM_Dollars_Paid { get; set; }
        public double? Tax_on_NM_Dollars_Paid { get; set; }
        /// <summary>
        /// Spelled with Pd, unlike the other Tax_on_ dollars-paid members, so any code that refers
        /// to it by name must use this exact spelling.
        /// </summary>
        public double? Tax_on_WTD_Dollars_Pd { get; set; }
        public double? Tax_on_LW_Dollars_Paid { get; set; }
        /// <summary>
        /// Not the sum of the Tax_on_ members above. Each is set on its own, so they can disagree.
        /// </summary>
        public double? Total_Tax_Amount { get; set; }
        /// <summary>
        /// These per-category totals are not checked against the combined estimate and commitment
        /// figures, so the categories need not add up to Total_Estimate or Revised_Commitment.
        /// </summary>
        public double? Total_Labor_Estimate { get; set; }
        /// <summary>
        /// Unit members count quantities rather than money and sit beside the money members of the
        /// same category, so they should not be added into any cost total.
        /// </summary>
        public double? Total_Labor_Units_Est { get; set; }
        public double? Total_Material_Estimate { get; set; }
        public double? Total_Subcontract_Est { get; set; }
        public double? Total_Equipment_Estimate { get; set; }
        public double? Total_Equipment_Units_Est { get; set; }
        public double? Total_Overhead_Estimate { get; set; }
        public double? Total_Other_Estimate { get; set; }
        public double? Total_Labor_Commitment { get; set; }
        public double? Total_Material_Commitment { get; set; }
        public double? Total_Sub_Commitment { get; set; }
        public double? Total_Equipment_Commitment { get; set; }
        public double? Total_Overhead_Commitment { get; set; }
        public double? Total_Other_Commitment { get; set; }
        public double? Commitment_Invoiced__Labor { get; set; }
        public double? Commitment_Invoiced__Material { get; set; }
        public double? Commitment_Invoiced__Sub { get; set; }
        public double? Commitment_Invoiced__Equipment { get; set; }
        public double? Commitment_Invoiced__Overhead { get; set; }
        public double? Commitment_Invoiced__Other { get; set; }
        /// <summary>
        /// The per-category cost and unit members exist for the JTD, VELTEVEX, LM and NM periods,
        /// and each is stored apart from its all-category counterpart such as JTD_Cost.
        /// </summary>
        public double? JTD_Labor_Cost { get; set; }
        public double? JTD_Labor_Units { get; set; }
        public double? JTD_Material_Cost { get; set; }
        public double? JTD_Subcontract_Cost { get; set; }
        public double? JTD_Equipment_Cost { get; set; }
        public double? JTD_Equipment_Units { get; set; }
        public double? JTD_Overhead_Cost { get; set; }
        public double? JTD_Other_Cost { get; set; }
        public double? VELTEVEX_Labor_Cost { get; set; }
        public double? VELTEVEX_Labor_Units { get; set; }
        public double? VELTEVEX_Material_Cost { get; set; }
        public double? VELTEVEX_Subcontract_Cost { get; set; }
        public double? VELTEVEX_Equipment_Cost { get; set; }
        public double? VELTEVEX_Equipment_Units { get; set; }
        public double? VELTEVEX_Overhead_Cost { get; set; }
        public double? VELTEVEX_Other_Cost { get; set; }
        public double? LM_Labor_Cost { get; set; }
        public double? LM_Labor_Units { get; set; }
        public double? LM_Material_Cost { get; set; }
        public double? LM_Subcontract_Cost { get; set; }
        public double? LM_Equipment_Cost { get; set; }
        public double? LM_Equipment_Units { get; set; }
        public double? LM_Overhead_Cost { get; set; }
        public double? LM_Other_Cost { get; set; }
        public double? NM_Labor_Cost { get; set; }
        public double? NM_Labor_Units { get; set; }
        public double? NM_Material_Cost { get; set; }
        public double? NM_Subcontract_Cost { get; set; }
        public double? NM_Equipment_Cost { get; set; }
        public double? NM_Equipment_Units { get; set; }
        public double? NM_Overhead_Cost { get; set; }
        public double? NM_Other_Cost { get; set; }
        /// <summary>
        /// Only labor and equipment have WTD breakdowns, each with cost and units. Material,
        /// subcontract, overhead and other have no WTD member in this class.
        /// </summary>
        public double? WTD_Labor_Cost { get; set; }
        public double? WTD_Labor_Units { get; set; }
        public double? WTD_Equipment_Cost { get; set; }
        public double? WTD_Equipment_Units { get; set; }
        /// <summary>
        /// Dollars paid is broken down by category only for JTD, and these values are not tied to
        /// JTD_Dollars_Paid.
        /// </summary>
        public double? JTD_Labor_Dollars_Paid { get; set; }
        public double? JTD_Material_Dollars_Paid { get; set; }
        public double? JTD_Sub_Dollars_Paid { get; set; }
        public double? JTD_Equipment_Dollars_Paid { get; set; }
        public double? JTD_Overhead_Dollars_Paid { get; set; }
        public double? JTD_Other_Dollars_Paid { get; set; }
        public DateTime? Date_of_Last_Report { get; set; }
        /// <summary>
        /// No range or scale is enforced, so nothing here fixes whether a value is a fraction or a
        /// figure out of 100.
        /// </summary>
        public double? Percent_Complete { get; set; }
        public double? Msc_Extra_Amt_1 { get; set; }
        public double? Msc_Extra_Amt_2 { get; set; }
        public double? Msc_Extra_Amt_3 { get; set; }
        public double? Stored_Material { get; set; }
        /// <summary>
        /// Cost_At_Comp, Cost_To_Comp and Lab_Hrs_To_Comp are stored values that are not derived
        /// from the estimate or cost members.
        /// </summary>
        public double? Cost_At_Comp { get; set; }
        public double? Cost_To_Comp { get; set; }
        public double? Lab_Hrs_To_Comp { get; set; }
        public double? Msc_CC_Amt_5 { get; set; }
        public double? Msc_CC_Amt_6 { get; set; }
        public double? Msc_Cat_Amt_1 { get; set; }
        public double? Msc_Cat_Amt_2 { get; set; }
        public double? Msc_Cat_Amt_3 { get; set; }
        public double? Msc_Cat_Amt_4 { get; set; }
        public double? Custom_Total_1_Total { get; set; }
        public double? Custom_Total_2_Total { get; set; }
        public double? Custom_Total_3_Total { get; set; }
        public double? Custom_Total_4_Total { get; set; }
        public double? Custom_Total_5_Total { get; set; }
        public double? Custom_Total_6_Total { get; set; }
        public string Operator_Stamp { get; set; }
        /// <summary>
        /// The date is typed, but Time_Stamp beside it is a string, so getting one moment from the
        /// pair means parsing that text outside this class.
        /// </summary>
        public DateTime? Date_Stamp { get; set; }
        public string Time_Stamp { get; set; }
        /// <summary>
        /// Notes and file links are free text with no structure imposed here, and a new instance
        /// leaves both null.
        /// </summary>
        public string Extra_Notes { get; set; }
        public string Extra_File_Links { get; set; }
    }
}
