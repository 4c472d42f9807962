/*
 * Holds one record of job extra data as settable auto-properties: text fields, a flag stored as an
 * int, and many nullable numbers and dates. The class has no logic of its own, so whatever fills
 * or reads it is responsible for the values and for how they relate. Because there are no
 * constructors or checks, any property can be set in any order. Numeric and date properties
 * default to null rather than zero, so an unfilled record can be told apart from one holding real
 * zeros.
 */
namespace PriviNia.Partners.Sage300Cre.Odbc.Models.Timberline
{
    using System;

    /// <summary>
    /// Totals such as revised amounts, balances and estimates are stored as given and never worked
    /// out here. Changing one property does not update any related property.
    /// </summary>
    public class JcmMasterExtraTm
    {
        /// <summary>
        /// The attribute on this property is the only metadata in the class. Its effect depends on
        /// code that reads it, so keep it on the property that identifies the record. Like every
        /// string here, this property starts as null and nothing rejects empty or duplicate values.
        /// </summary>
        [UniqueIdentifier] public string Job { get; set; }
        /// <summary>
        /// Nothing here ties this value to the property above or requires it to be set. Callers
        /// that treat the two together as a key must check them themselves.
        /// </summary>
        public string Extra { get; set; }
        public string Description { get; set; }
        public string Address_1 { get; set; }
        public string Address_2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string ZIP_Code { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// Unlike its neighbours this is a non-nullable int, so an unset value reads as 0 rather
        /// than null. Nothing limits it to 0 and 1. Code that tests it should compare against 0
        /// rather than 1.
        /// </summary>
        public int Exempt_from_Finance_Charge { get; set; }
        public string Finance_Charge_Type { get; set; }
        /// <summary>
        /// The type, percentage and flat-rate properties are independent. Setting the type does not
        /// clear or require either amount, so both amounts may hold values at once.
        /// </summary>
        public double? Finance_Charge_Percentage { get; set; }
        public double? Finance_Charge_Flat_Rate { get; set; }
        /// <summary>
        /// These dates are DateTime? and default to null. Nothing orders start before completion or
        /// estimated before revised, so comparisons should allow for nulls and for dates out of
        /// order.
        /// </summary>
        public DateTime? Estimated_Start_Date { get; set; }
        public DateTime? Estimated_Comp_Date { get; set; }
        public DateTime? Revised_Start_Date { get; set; }
        public DateTime? Revised_Comp_Date { get; set; }
        public DateTime? Actual_Start_Date { get; set; }
        public DateTime? Actual_Complete_Date { get; set; }
        public DateTime? Last_Cost_Update { get; set; }
        /// <summary>
        /// From here on most amounts are double?, so arithmetic on them follows binary
        /// floating-point rounding. Adding two values where one is null gives null under C# lifted
        /// operators. For example 100.0 + null is null, not 100.0, so use GetValueOrDefault() when
        /// a missing part should count as zero.
        /// </summary>
        public double? Original_Contract_Amount { get; set; }
        public double? Potential_CO_Contract_Changes { get; set; }
        public double? CO_Request_Contract_Changes { get; set; }
        public double? Verbal_Okay_Contract_Changes { get; set; }
        public double? JTD_Aprvd_Contract_Chgs { get; set; }
        /// <summary>
        /// Stored as given. It is not recomputed from the original amount plus approved changes, so
        /// the two can differ if the source supplied them that way.
        /// </summary>
        public double? Revised_Contract_Amount { get; set; }
        public double? YTD_Aprvd_Contract_Chgs { get; set; }
        public double? QTD_Aprvd_Contract_Chgs { get; set; }
        /// <summary>
        /// Each measure repeats across the prefixes JTD, YTD, QTD, VELTEVEX, LM and NM, and some
        /// add WTD and LW. Code that walks these by name has to follow that pattern.
        /// </summary>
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
        /// Stored on its own; it is not derived here from billed, retainage, payment or adjustment
        /// amounts.
        /// </summary>
        public double? Billing_Balance { get; set; }
        /// <summary>
        /// This is a string, not a number or a date, so it is kept exactly as supplied and sorts as
        /// text.
        /// </summary>
        public string Last_Draw { get; set; }
        public double? Original_Estimate { get; set; }
        public double? Pending_Estimate_Changes { get; set; }
        public double? JTD_Aprvd_Estimate_Chgs { get; set; }
        public double? Total_Estimate { get; set; }
        public double? YTD_Aprvd_Estimate_Chgs { get; set; }
        public double? QTD_Aprvd_Estimate_Chgs { get; set; }
        public double? VELTEVEX_Aprvd_Estimate_Chgs { get; set; }
        public double? LM_Aprvd_Estimate_Chgs { get; set; }
        public double? NM_Aprvd_Estimate_Chgs { get; set; }
        public double? Original_Commitment { get; set; }
        public double? Pending_Commitment_Changes { get; set; }
        public double? Approved_Commitment_Changes { get; set; }
        public double? Revised_Commitment { get; set; }
        public double? Commitment_Invoiced { get; set; }
        public double? JTD_Cost { get; set; }
        public double? YTD_Cost { get; set; }
        public double? QTD_Cost { get; set; }
        public double? VELTEVEX_Cost { get; set; }
        public double? LM_Cost { get; set; }
        public double? NM_Cost { get; set; }
        /// <summary>
        /// The WTD and LW prefixes appear only on the cost and dollars-paid groups and on a few
        /// labor and equipment fields, not on the contract, billing, retainage, payment or
        /// adjustment groups.
        /// </summary>
        public double? WTD_Cost { get; set; }
        public double? LW_Cost { get; set; }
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
        /// This name ends in "Pd" while its siblings end in "Paid". Code that matches properties by
        /// name must use this exact spelling.
        /// </summary>
        public double? Tax_on_WTD_Dollars_Pd { get; set; }
        public double? Tax_on_LW_Dollars_Paid { get; set; }
        public double? Total_Tax_Amount { get; set; }
        public double? Total_Labor_Estimate { get; set; }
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
        /// <summary>
        /// These six names use a double underscore between "Invoiced" and the category. Name-based
        /// lookups must match it exactly.
        /// </summary>
        public double? Commitment_Invoiced__Labor { get; set; }
        public double? Commitment_Invoiced__Material { get; set; }
        public double? Commitment_Invoiced__Sub { get; set; }
        public double? Commitment_Invoiced__Equipment { get; set; }
        public double? Commitment_Invoiced__Overhead { get; set; }
        public double? Commitment_Invoiced__Other { get; set; }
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
        /// Only labor and equipment have WTD properties. Material, subcontract, overhead and other
        /// have no WTD counterparts.
        /// </summary>
        public double? WTD_Labor_Cost { get; set; }
        public double? WTD_Labor_Units { get; set; }
        public double? WTD_Equipment_Cost { get; set; }
        public double? WTD_Equipment_Units { get; set; }
        public double? JTD_Labor_Dollars_Paid { get; set; }
        public double? JTD_Material_Dollars_Paid { get; set; }
        public double? JTD_Sub_Dollars_Paid { get; set; }
        public double? JTD_Equipment_Dollars_Paid { get; set; }
        public double? JTD_Overhead_Dollars_Paid { get; set; }
        public double? JTD_Other_Dollars_Paid { get; set; }
        public DateTime? Date_of_Last_Report { get; set; }
        /// <summary>
        /// No range is enforced. The value is whatever was assigned, including null or a number
        /// outside any expected scale.
        /// </summary>
        public double? Percent_Complete { get; set; }
        public double? Msc_Extra_Amt_1 { get; set; }
        public double? Msc_Extra_Amt_2 { get; set; }
        public double? Msc_Extra_Amt_3 { get; set; }
        public double? Stored_Material { get; set; }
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
        /// <summary>
        /// Operator, date and time stamps are separate properties that nothing here updates
        /// automatically when other values change.
        /// </summary>
        public string Operator_Stamp { get; set; }
        public DateTime? Date_Stamp { get; set; }
        /// <summary>
        /// The time is kept apart from the date as a TimeSpan?. To build one moment, use
        /// Date_Stamp.Value.Date + Time_Stamp.Value, checking both HasValue first, since either may
        /// be null independently.
        /// </summary>
        public TimeSpan? Time_Stamp { get; set; }
        /// <summary>
        /// Notes and file links are plain strings with no length limit or format check in this
        /// class.
        /// </summary>
        public string Extra_Notes { get; set; }
        public string Extra_File_Links { get; set; }
    }
}
