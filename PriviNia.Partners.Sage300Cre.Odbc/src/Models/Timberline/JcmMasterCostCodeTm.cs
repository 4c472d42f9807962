/*
 * Holds one master cost code record as a flat set of settable auto-properties with no logic of its
 * own, so outside code fills and reads every value. Text is stored as strings, the four
 * whole-number fields as non-nullable Int32, amounts and quantities as nullable Double, and dates
 * as nullable DateTime. The time of the stamp is kept apart as a nullable TimeSpan. Many amount
 * groups repeat one measure under the prefixes JTD, YTD, QTD, VELTEVEX, LM, NM and sometimes WTD
 * and LW, so a property added or retyped in one group has siblings that follow the same pattern.
 */
using System;

namespace PriviNia.Partners.Sage300Cre.Odbc.Models.Timberline
{

    /// <summary>
    /// Only the implicit parameterless constructor exists, so a new instance starts with null in
    /// every string and nullable field and 0 in each Int32 field until something assigns them.
    /// </summary>
    public class JcmMasterCostCodeTm
    {
#pragma warning disable 1591

        /// <summary>
        /// Job is the only member marked with UniqueIdentifier. JcmMasterCostCodeTmLite marks the
        /// same property, so both types single out Job in the same way.
        /// </summary>
        [UniqueIdentifier]
        public string Job { get; set; }

        public string Extra { get; set; }

        public string Cost_Code { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Group_Cost_Code, Use_Empl_Work_StateLocal, Bought_Out and Send_Cost_to_Billings are
        /// non-nullable Int32. A missing value cannot be held, and an unset one reads as 0, just
        /// like a real 0.
        /// </summary>
        public Int32 Group_Cost_Code { get; set; }

        public string Status { get; set; }

        /// <summary>
        /// Every date here is nullable, so readers must check HasValue before using .Value, which
        /// throws InvalidOperationException when the value is empty.
        /// </summary>
        public DateTime? Estimated_Start_Date { get; set; }

        public DateTime? Estimated_Comp_Date { get; set; }

        public DateTime? Revised_Start_Date { get; set; }

        public DateTime? Revised_Comp_Date { get; set; }

        public DateTime? Actual_Start_Date { get; set; }

        public DateTime? Actual_Complete_Date { get; set; }

        public DateTime? Last_Cost_Update { get; set; }

        public Int32 Use_Empl_Work_StateLocal { get; set; }

        public string Accumulate_As { get; set; }

        public string Cost_Unit_Description { get; set; }

        public string Cost_Account { get; set; }

        public string Billing_Item_Memo { get; set; }

        public Int32 Bought_Out { get; set; }

        /// <summary>
        /// Amounts are nullable Double, which keeps null apart from 0. Lifted arithmetic turns null
        /// into null: Orig_Scheduled_Value + JTD_Aprvd_Schd_Value_Chgs is null when either one is
        /// unset, while GetValueOrDefault() on both treats a gap as 0. These are binary doubles, so
        /// 0.1 + 0.2 gives 0.30000000000000004, and sums should be compared with a tolerance.
        /// </summary>
        public Double? Orig_Scheduled_Value { get; set; }

        public Double? Potential_CO_Schdld_Value_Chgs { get; set; }

        public Double? CO_Request_Schdld_Value_Chgs { get; set; }

        public Double? Verbal_Okay_Schdld_Value_Chgs { get; set; }

        public Double? JTD_Aprvd_Schd_Value_Chgs { get; set; }

        /// <summary>
        /// This value is stored as given and is not derived from Orig_Scheduled_Value and the
        /// change fields, so whether they agree depends only on the data.
        /// </summary>
        public Double? Revised_Scheduled_Value { get; set; }

        public Double? YTD_Aprvd_Schd_Value_Chgs { get; set; }

        public Double? QTD_Aprvd_Schd_Value_Chgs { get; set; }

        /// <summary>
        /// Each prefixed value in this group is a separate property, and none is summed from the
        /// others here. The same holds for the Work_Billed and Retainage_Held groups below.
        /// </summary>
        public Double? VELTEVEX_Aprvd_Schd_Value_Chgs { get; set; }

        public Double? LM_Aprvd_Schd_Value_Chgs { get; set; }

        public Double? NM_Aprvd_Schd_Value_Chgs { get; set; }

        public string Contract { get; set; }

        public string Item { get; set; }

        public Int32 Send_Cost_to_Billings { get; set; }

        public string Exempt_Status { get; set; }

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

        public Double? Original_Estimate { get; set; }

        public Double? Pending_Estimate_Changes { get; set; }

        public Double? JTD_Aprvd_Estimate_Chgs { get; set; }

        /// <summary>
        /// Like Revised_Scheduled_Value, this is stored as given. Nothing here checks it against
        /// Original_Estimate plus JTD_Aprvd_Estimate_Chgs.
        /// </summary>
        public Double? Total_Estimate { get; set; }

        public Double? YTD_Aprvd_Estimate_Chgs { get; set; }

        public Double? QTD_Aprvd_Estimate_Chgs { get; set; }

        public Double? VELTEVEX_Aprvd_Estimate_Chgs { get; set; }

        public Double? LM_Aprvd_Estimate_Chgs { get; set; }

        public Double? NM_Aprvd_Estimate_Chgs { get; set; }

        public Double? Original_Estimate_Units { get; set; }

        public Double? Pending_Est_Unit_Changes { get; set; }

        public Double? Approved_Est_Unit_Changes { get; set; }

        public Double? Total_Estimate_Units { get; set; }

        public Double? Original_Commitment { get; set; }

        public Double? Pending_Commitment_Changes { get; set; }

        public Double? Approved_Commitment_Changes { get; set; }

        /// <summary>
        /// This is stored independently of Original_Commitment and the two change fields, and no
        /// sum is computed between them.
        /// </summary>
        public Double? Revised_Commitment { get; set; }

        public Double? Commitment_Invoiced { get; set; }

        /// <summary>
        /// The cost group adds WTD and LW to the six prefixes used by the billing, retainage and
        /// estimate groups, for eight values. The tax-on-cost, units, dollars-paid and
        /// tax-on-dollars-paid groups below each follow the same eight.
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
        /// This one is spelled Dollars_Pd, unlike its seven siblings that end in Dollars_Paid, so
        /// code that builds names from the pattern must treat it as a special case.
        /// </summary>
        public Double? Tax_on_WTD_Dollars_Pd { get; set; }

        public Double? Tax_on_LW_Dollars_Paid { get; set; }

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

        /// <summary>
        /// These six names have a double underscore between Invoiced and the category, which must
        /// be kept when referring to them by name.
        /// </summary>
        public Double? Commitment_Invoiced__Labor { get; set; }

        public Double? Commitment_Invoiced__Material { get; set; }

        public Double? Commitment_Invoiced__Sub { get; set; }

        public Double? Commitment_Invoiced__Equipment { get; set; }

        public Double? Commitment_Invoiced__Overhead { get; set; }

        public Double? Commitment_Invoiced__Other { get; set; }

        /// <summary>
        /// The JTD, VELTEVEX, LM and NM breakdowns each hold eight values: labor cost and units,
        /// material, subcontract, equipment cost and units, overhead and other.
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

        /// <summary>
        /// WTD has only four breakdown values, for labor and equipment cost and units, and YTD and
        /// QTD have no breakdown here.
        /// </summary>
        public Double? WTD_Labor_Cost { get; set; }

        public Double? WTD_Labor_Units { get; set; }

        public Double? WTD_Equipment_Cost { get; set; }

        public Double? WTD_Equipment_Units { get; set; }

        /// <summary>
        /// This dollars-paid split has six categories and no units, and it exists only for the JTD
        /// prefix.
        /// </summary>
        public Double? JTD_Labor_Dollars_Paid { get; set; }

        public Double? JTD_Mat_Dollars_Paid { get; set; }

        public Double? JTD_Sub_Dollars_Paid { get; set; }

        public Double? JTD_Equipment_Dollars_Paid { get; set; }

        public Double? JTD_Overhead_Dollars_Paid { get; set; }

        public Double? JTD_Other_Dollars_Paid { get; set; }

        /// <summary>
        /// Percent_Complete and Previous_Percent_Complete are separate stored values, with
        /// Date_Pct_Complete_Entered beside them. Setting one does not shift the old value into the
        /// other.
        /// </summary>
        public Double? Percent_Complete { get; set; }

        public DateTime? Date_Pct_Complete_Entered { get; set; }

        public Double? Previous_Percent_Complete { get; set; }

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

        /// <summary>
        /// This is paired with Date_Last_Rptd_Prdctn_Uts. Each is nullable on its own, so either
        /// may be set without the other.
        /// </summary>
        public Double? Last_Reported_Prdctn_Unts { get; set; }

        public DateTime? Date_Last_Rptd_Prdctn_Uts { get; set; }

        public Double? Stored_Material { get; set; }

        /// <summary>
        /// Cost_At_Comp, Cost_To_Comp and Lab_Hrs_To_Comp are stored, not computed from the cost or
        /// estimate fields.
        /// </summary>
        public Double? Cost_At_Comp { get; set; }

        public Double? Cost_To_Comp { get; set; }

        public Double? Lab_Hrs_To_Comp { get; set; }

        /// <summary>
        /// Msc_CC_Amt has only numbers 5 and 6, while Msc_Cat_Amt runs from 1 to 4. The numbers are
        /// part of the names, not indexes.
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

        public string Operator_Stamp { get; set; }

        /// <summary>
        /// For one combined moment, Date_Stamp.Value + Time_Stamp.Value yields a DateTime; a
        /// midnight date plus a 14:30 TimeSpan gives that day at 14:30. Check that both HasValue
        /// first.
        /// </summary>
        public DateTime? Date_Stamp { get; set; }

        public TimeSpan? Time_Stamp { get; set; }

        /// <summary>
        /// Notes and file links are plain strings with no parsing here, and they are null when
        /// unset.
        /// </summary>
        public string Cost_Code_Notes { get; set; }

        public string Cost_Code_File_Links { get; set; }

#pragma warning restore 1591
    }
}
