/*
 * Holds one cost code record of a job. It covers identity, status and dates, scheduled values and
 * billing, estimates, commitments, and cost, units and paid amounts with their tax, split by
 * period and by category. Production and completion figures are included too. Every member is an
 * auto-property and nothing is computed, so totals such as Revised_Scheduled_Value or
 * Total_Estimate are read as stored, not derived from their parts. Money and quantities are
 * nullable doubles that read as null when missing, while the four plain int columns fall back to
 * 0.
 */
using System;

namespace PriviNia.Partners.Sage300Cre.Models.Timberline
{
    /// <summary>
    /// Shares Sage300CreBase with the commitment and lite cost code classes, and carries the full
    /// set of cost code columns.
    /// </summary>
    public class JcmMasterCostCodeTm : Sage300CreBase
    {
        /// <summary>
        /// Job, Extra and Cost_Code also appear on JcmMasterCostCodeTmLite, so the two shapes can
        /// be matched on these strings. No key attribute marks them here.
        /// </summary>
        public string Job { get; set; }
        public string Extra { get; set; }
        public string Cost_Code { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Being a non-nullable int, a missing value reads as 0 and cannot be told apart from a
        /// stored 0. The same holds for Use_Empl_Work_StateLocal, Bought_Out and
        /// Send_Cost_to_Billings.
        /// </summary>
        public int Group_Cost_Code { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// The estimated, revised and actual start and completion dates are six independent
        /// nullable values, with no order enforced between them.
        /// </summary>
        public DateTime? Estimated_Start_Date { get; set; }
        public DateTime? Estimated_Comp_Date { get; set; }
        public DateTime? Revised_Start_Date { get; set; }
        public DateTime? Revised_Comp_Date { get; set; }
        public DateTime? Actual_Start_Date { get; set; }
        public DateTime? Actual_Complete_Date { get; set; }
        /// <summary>
        /// Stored as given; nothing in this class updates it when a cost field changes.
        /// </summary>
        public DateTime? Last_Cost_Update { get; set; }
        public int Use_Empl_Work_StateLocal { get; set; }
        public string Accumulate_As { get; set; }
        public string Cost_Unit_Description { get; set; }
        public string Cost_Account { get; set; }
        public string Billing_Item_Memo { get; set; }
        public int Bought_Out { get; set; }
        /// <summary>
        /// The original value, the three change stages and the approved changes are stored apart
        /// from Revised_Scheduled_Value. For example, an original of 1000 with approved changes of
        /// 200 is not turned into a revised 1200 here.
        /// </summary>
        public Double? Orig_Scheduled_Value { get; set; }
        public Double? Potential_CO_Schdld_Value_Chgs { get; set; }
        public Double? CO_Request_Schdld_Value_Chgs { get; set; }
        public Double? Verbal_Okay_Schdld_Value_Chgs { get; set; }
        /// <summary>
        /// The period prefixes JTD, YTD, QTD, VELTEVEX, LM, NM, WTD and LW repeat across money, units
        /// and tax groups. Each is a separate stored figure, so the shorter periods are not derived
        /// from JTD here and may not sum to it.
        /// </summary>
        public Double? JTD_Aprvd_Schd_Value_Chgs { get; set; }
        public Double? Revised_Scheduled_Value { get; set; }
        public Double? YTD_Aprvd_Schd_Value_Chgs { get; set; }
        public Double? QTD_Aprvd_Schd_Value_Chgs { get; set; }
        public Double? VELTEVEX_Aprvd_Schd_Value_Chgs { get; set; }
        public Double? LM_Aprvd_Schd_Value_Chgs { get; set; }
        public Double? NM_Aprvd_Schd_Value_Chgs { get; set; }
        /// <summary>
        /// Contract and Item link the cost code to a billing line by string value only, and
        /// Send_Cost_to_Billings below is an int, not a bool.
        /// </summary>
        public string Contract { get; set; }
        public string Item { get; set; }
        public int Send_Cost_to_Billings { get; set; }
        public string Exempt_Status { get; set; }
        /// <summary>
        /// Billed work and retainage held come in six periods, like the approved changes above.
        /// They lack the WTD and LW periods that the cost, units and paid groups carry.
        /// </summary>
        public Double? JTD_Work_Billed { get; set; }
        public Double? YTD_Work_Billed { get; set; }
        public Double? QTD_Work_Billed { get; set; }
        public Double? VELTEVEX_Work_Billed { get; set; }
        public Double? LM_Work_Billed { get; set; }
        public Double? NM_Work_Billed { get; set; }
        public Double? JTD_Retainage_Held { get; set; }
        public Double? YTD_Retainage_Held { get; set; }
        public Double? QTD_Retainage_Held { get; set; }
        public Double? VELTEVEX_Retainage_Held { get; set; }
        public Double? LM_Retainage_Held { get; set; }
        public Double? NM_Retainage_Held { get; set; }
        /// <summary>
        /// Original_Estimate, the pending and approved changes and Total_Estimate sit side by side,
        /// and Total_Estimate is not computed from the others. The approved changes again come in
        /// six periods.
        /// </summary>
        public Double? Original_Estimate { get; set; }
        public Double? Pending_Estimate_Changes { get; set; }
        public Double? JTD_Aprvd_Estimate_Chgs { get; set; }
        public Double? Total_Estimate { get; set; }
        public Double? YTD_Aprvd_Estimate_Chgs { get; set; }
        public Double? QTD_Aprvd_Estimate_Chgs { get; set; }
        public Double? VELTEVEX_Aprvd_Estimate_Chgs { get; set; }
        public Double? LM_Aprvd_Estimate_Chgs { get; set; }
        public Double? NM_Aprvd_Estimate_Chgs { get; set; }
        /// <summary>
        /// Estimate units mirror the money estimate as quantities, but with a single
        /// approved-changes figure rather than one per period.
        /// </summary>
        public Double? Original_Estimate_Units { get; set; }
        public Double? Pending_Est_Unit_Changes { get; set; }
        public Double? Approved_Est_Unit_Changes { get; set; }
        public Double? Total_Estimate_Units { get; set; }
        /// <summary>
        /// These commitment totals are stored on the cost code row itself. The class has no link to
        /// JcmMasterCommitmentTm records and sums nothing from them.
        /// </summary>
        public Double? Original_Commitment { get; set; }
        public Double? Pending_Commitment_Changes { get; set; }
        public Double? Approved_Commitment_Changes { get; set; }
        public Double? Revised_Commitment { get; set; }
        public Double? Commitment_Invoiced { get; set; }
        /// <summary>
        /// Cost, units, dollars paid and their tax each come in eight periods. Tax sits in separate
        /// Tax_on_ columns and no property adds it in, so cost plus tax must be computed by the
        /// reader, for example JTD_Cost 1000 with Tax_on_JTD_Cost 80 giving 1080.
        /// </summary>
        public Double? JTD_Cost { get; set; }
        public Double? YTD_Cost { get; set; }
        public Double? QTD_Cost { get; set; }
        public Double? VELTEVEX_Cost { get; set; }
        public Double? LM_Cost { get; set; }
        public Double? NM_Cost { get; set; }
        public Double? WTD_Cost { get; set; }
        public Double? LW_Cost { get; set; }
        public Double? Tax_on_JTD_Cost { get; set; }
        public Double? Tax_on_YTD_Cost { get; set; }
        public Double? Tax_on_QTD_Cost { get; set; }
        public Double? Tax_on_VELTEVEX_Cost { get; set; }
        public Double? Tax_on_LM_Cost { get; set; }
        public Double? Tax_on_NM_Cost { get; set; }
        public Double? Tax_on_WTD_Cost { get; set; }
        public Double? Tax_on_LW_Cost { get; set; }
        public Double? JTD_Units { get; set; }
        public Double? YTD_Units { get; set; }
        public Double? QTD_Units { get; set; }
        public Double? VELTEVEX_Units { get; set; }
        public Double? LM_Units { get; set; }
        public Double? NM_Units { get; set; }
        public Double? WTD_Units { get; set; }
        public Double? LW_Units { get; set; }
        public Double? JTD_Dollars_Paid { get; set; }
        public Double? YTD_Dollars_Paid { get; set; }
        public Double? QTD_Dollars_Paid { get; set; }
        public Double? VELTEVEX_Dollars_Paid { get; set; }
        public Double? LM_Dollars_Paid { get; set; }
        public Double? NM_Dollars_Paid { get; set; }
        public Double? WTD_Dollars_Paid { get; set; }
        public Double? LW_Dollars_Paid { get; set; }
        public Double? Tax_on_JTD_Dollars_Paid { get; set; }
        public Double? Tax_on_YTD_Dollars_Paid { get; set; }
        public Double? Tax_on_QTD_Dollars_Paid { get; set; }
        public Double? Tax_on_VELTEVEX_Dollars_Paid { get; set; }
        public Double? Tax_on_LM_Dollars_Paid { get; set; }
        public Double? Tax_on_NM_Dollars_Paid { get; set; }
        /// <summary>
        /// This WTD paid-tax column is named Tax_on_WTD_Dollars_Pd, unlike its siblings. Code that
        /// builds names from the period prefix must special-case it.
        /// </summary>
        public Double? Tax_on_WTD_Dollars_Pd { get; set; }
        public Double? Tax_on_LW_Dollars_Paid { get; set; }
        /// <summary>
        /// Estimate, commitment and invoiced commitment totals are split into labor, material,
        /// subcontract, equipment, overhead and other, and labor and equipment also carry units.
        /// The split values are not checked to add up to Total_Estimate or Revised_Commitment.
        /// </summary>
        public Double? Total_Labor_Estimate { get; set; }
        public Double? Total_Labor_Units_Est { get; set; }
        public Double? Total_Material_Estimate { get; set; }
        public Double? Total_Subcontract_Est { get; set; }
        public Double? Total_Equipment_Estimate { get; set; }
        public Double? Total_Equipment_Units_Est { get; set; }
        public Double? Total_Overhead_Est { get; set; }
        public Double? Total_Other_Estimate { get; set; }
        public Double? Total_Labor_Commitment { get; set; }
        public Double? Total_Material_Commitment { get; set; }
        public Double? Total_Sub_Commitment { get; set; }
        public Double? Total_Equipment_Commitment { get; set; }
        public Double? Total_Overhead_Commitment { get; set; }
        public Double? Total_Other_Commitment { get; set; }
        public Double? Commitment_Invoiced__Labor { get; set; }
        public Double? Commitment_Invoiced__Material { get; set; }
        public Double? Commitment_Invoiced__Sub { get; set; }
        public Double? Commitment_Invoiced__Equipment { get; set; }
        public Double? Commitment_Invoiced__Overhead { get; set; }
        public Double? Commitment_Invoiced__Other { get; set; }
        /// <summary>
        /// Category cost splits exist for JTD, VELTEVEX, LM and NM, each with eight columns. WTD
        /// has only labor and equipment, and YTD, QTD and LW have no category split at all.
        /// </summary>
        public Double? JTD_Labor_Cost { get; set; }
        public Double? JTD_Labor_Units { get; set; }
        public Double? JTD_Material_Cost { get; set; }
        public Double? JTD_Subcontract_Cost { get; set; }
        public Double? JTD_Equipment_Cost { get; set; }
        public Double? JTD_Equipment_Units { get; set; }
        public Double? JTD_Overhead_Cost { get; set; }
        public Double? JTD_Other_Cost { get; set; }
        public Double? VELTEVEX_Labor_Cost { get; set; }
        public Double? VELTEVEX_Labor_Units { get; set; }
        public Double? VELTEVEX_Material_Cost { get; set; }
        public Double? VELTEVEX_Subcontract_Cost { get; set; }
        public Double? VELTEVEX_Equipment_Cost { get; set; }
        public Double? VELTEVEX_Equipment_Units { get; set; }
        public Double? VELTEVEX_Overhead_Cost { get; set; }
        public Double? VELTEVEX_Other_Cost { get; set; }
        public Double? LM_Labor_Cost { get; set; }
        public Double? LM_Labor_Units { get; set; }
        public Double? LM_Material_Cost { get; set; }
        public Double? LM_Subcontract_Cost { get; set; }
        public Double? LM_Equipment_Cost { get; set; }
        public Double? LM_Equipment_Units { get; set; }
        public Double? LM_Overhead_Cost { get; set; }
        public Double? LM_Other_Cost { get; set; }
        public Double? NM_Labor_Cost { get; set; }
        public Double? NM_Labor_Units { get; set; }
        public Double? NM_Material_Cost { get; set; }
        public Double? NM_Subcontract_Cost { get; set; }
        public Double? NM_Equipment_Cost { get; set; }
        public Double? NM_Equipment_Units { get; set; }
        public Double? NM_Overhead_Cost { get; set; }
        public Double? NM_Other_Cost { get; set; }
        public Double? WTD_Labor_Cost { get; set; }
        public Double? WTD_Labor_Units { get; set; }
        public Double? WTD_Equipment_Cost { get; set; }
        public Double? WTD_Equipment_Units { get; set; }
        /// <summary>
        /// Paid amounts by category exist only for JTD.
        /// </summary>
        public Double? JTD_Labor_Dollars_Paid { get; set; }
        public Double? JTD_Mat_Dollars_Paid { get; set; }
        public Double? JTD_Sub_Dollars_Paid { get; set; }
        public Double? JTD_Equipment_Dollars_Paid { get; set; }
        public Double? JTD_Overhead_Dollars_Paid { get; set; }
        public Double? JTD_Other_Dollars_Paid { get; set; }
        /// <summary>
        /// Percent_Complete and Previous_Percent_Complete are separate stored doubles. Nothing here
        /// moves the current value into the previous one on change, and the class does not fix the
        /// scale.
        /// </summary>
        public Double? Percent_Complete { get; set; }
        public DateTime? Date_Pct_Complete_Entered { get; set; }
        public Double? Previous_Percent_Complete { get; set; }
        /// <summary>
        /// Production units follow the estimate pattern of original, pending, approved and revised,
        /// then the eight periods, then the last reported count and its date.
        /// Revised_Prodctn_Units_Est also appears on the lite class.
        /// </summary>
        public string Production_Unit_Desc { get; set; }
        public Double? Orig_Production_Units_Est { get; set; }
        public Double? Pndng_Prodctn_Unit_Chgs { get; set; }
        public Double? Apprvd_Prodctn_Unit_Chgs { get; set; }
        public Double? Revised_Prodctn_Units_Est { get; set; }
        public Double? JTD_Production_Units { get; set; }
        public Double? YTD_Production_Units { get; set; }
        public Double? QTD_Production_Units { get; set; }
        public Double? VELTEVEX_Production_Units { get; set; }
        public Double? LM_Production_Units { get; set; }
        public Double? NM_Production_Units { get; set; }
        public Double? WTD_Production_Units { get; set; }
        public Double? LW_Production_Units { get; set; }
        public Double? Last_Reported_Prdctn_Unts { get; set; }
        public DateTime? Date_Last_Rptd_Prdctn_Uts { get; set; }
        /// <summary>
        /// The stored material and completion forecasts are held as given. For example,
        /// Cost_To_Comp is not computed as Cost_At_Comp minus JTD_Cost here.
        /// </summary>
        public Double? Stored_Material { get; set; }
        public Double? Cost_At_Comp { get; set; }
        public Double? Cost_To_Comp { get; set; }
        public Double? Lab_Hrs_To_Comp { get; set; }
        /// <summary>
        /// The miscellaneous and custom totals are generic numbered slots whose meaning this class
        /// does not define.
        /// </summary>
        public Double? Msc_CC_Amt_5 { get; set; }
        public Double? Msc_CC_Amt_6 { get; set; }
        public Double? Msc_Cat_Amt_1 { get; set; }
        public Double? Msc_Cat_Amt_2 { get; set; }
        public Double? Msc_Cat_Amt_3 { get; set; }
        public Double? Msc_Cat_Amt_4 { get; set; }
        public Double? Custom_Total_1_Total { get; set; }
        public Double? Custom_Total_2_Total { get; set; }
        public Double? Custom_Total_3_Total { get; set; }
        public Double? Custom_Total_4_Total { get; set; }
        public Double? Custom_Total_5_Total { get; set; }
        public Double? Custom_Total_6_Total { get; set; }
        /// <summary>
        /// The operator, date and time stamps are separate values. Time_Stamp is a string and is
        /// not combined with Date_Stamp here.
        /// </summary>
        public string Operator_Stamp { get; set; }
        public DateTime? Date_Stamp { get; set; }
        public string Time_Stamp { get; set; }
        /// <summary>
        /// Notes and file links are each kept as a single string, and nothing here splits them into
        /// a list.
        /// </summary>
        public string Cost_Code_Notes { get; set; }
        public string Cost_Code_File_Links { get; set; }
    }
}
