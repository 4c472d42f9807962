/*
 * Holds one job-and-extra record as a flat set of properties that Newtonsoft.Json reads and writes
 * under fixed key names. The class has no logic of its own. Almost every member has
 * NullValueHandling.Ignore, so null values are left out when writing and JSON nulls are skipped
 * when reading. The exceptions are Exempt_from_Finance_Charge, Extra and Job. Every decimal?
 * member passes through DecimalConverter, while DateTime? and TimeSpan? members use the
 * serializer's own handling. MaxLength limits on the strings only come into play when
 * DataAnnotations validation runs over an instance.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1._Models
{
    /// <summary>
    /// Extra attachment for SubJob
    /// </summary>
    public class ExtrasSubJob
    {
        #region Core Columns

        /// <summary>
        /// Every JsonProperty key string matches its C# property name character for character, so
        /// the attribute fixes the key on the wire. Renaming a property in code leaves the JSON
        /// unchanged, but editing the key string changes it for every reader. DateTime? members
        /// like this one have no converter, so their text format and time-zone Kind follow the
        /// JsonSerializerSettings of whoever serializes the object.
        /// </summary>
        [JsonProperty("Actual_Complete_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Actual_Complete_Date { get; set; }

        /// <summary>
        /// Start and completion dates come in estimated, revised and actual pairs, each held in its
        /// own nullable field. Nothing here ties the pairs together, so an actual start later than
        /// the actual completion is accepted and written out unchanged.
        /// </summary>
        [JsonProperty("Actual_Start_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Actual_Start_Date { get; set; }

        /// <summary>
        /// MaxLengthAttribute does nothing when the property is set or serialized. A 31-character
        /// Address_1 is stored and written out as is. It is only reported by
        /// Validator.TryValidateObject with validateAllProperties set to true, or by a framework
        /// that honours DataAnnotations. A null value always passes the length check.
        /// </summary>
        [JsonProperty("Address_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Address_1 { get; set; }

        /// <summary>
        /// Shares the 30-character limit with Address_1, but the two lines are separate fields.
        /// Either can be null while the other is set, so code that joins them must check each one
        /// on its own.
        /// </summary>
        [JsonProperty("Address_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Address_2 { get; set; }

        /// <summary>
        /// The JsonConverter attribute on the property takes precedence over any decimal converter
        /// registered in the serializer settings for this member. How numbers are turned into text
        /// and back is therefore decided by DecimalConverter, whatever settings the caller passes.
        /// </summary>
        [JsonProperty("Approved_Commitment_Changes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Approved_Commitment_Changes { get; set; }

        /// <summary>
        /// A nullable decimal lets a missing balance be told apart from a zero balance. Reading
        /// {"Billing_Balance":0} sets 0. Leaving the key out, or sending null, keeps null. Writing
        /// a null then drops the key again, so a null-versus-zero distinction survives a round
        /// trip.
        /// </summary>
        [JsonProperty("Billing_Balance", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Billing_Balance { get; set; }

        /// <summary>
        /// City allows 15 characters and State 4, narrower than the 30 allowed for each address
        /// line. A full address built from Address_1, Address_2, City, State and ZIP_Code can reach
        /// 30+30+15+4+10 = 89 characters before any separators are added.
        /// </summary>
        [JsonProperty("City", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string City { get; set; }

        /// <summary>
        /// Contract-change amounts are split by kind across CO_Request_Contract_Changes,
        /// Potential_CO_Contract_Changes and Verbal_Okay_Contract_Changes, plus the per-period
        /// Aprvd_Contract_Chgs fields. The class computes no total from them, so any sum, and how
        /// nulls are treated in it, is up to the caller.
        /// </summary>
        [JsonProperty("CO_Request_Contract_Changes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? CO_Request_Contract_Changes { get; set; }

        /// <summary>
        /// Commitment_Invoiced has six breakdown fields named with a double underscore before the
        /// category: Equipment, Labor, Material, Other, Overhead and Sub. The key strings must keep
        /// that double underscore to bind. Nothing checks that the six parts add up to this total.
        /// </summary>
        [JsonProperty("Commitment_Invoiced", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Commitment_Invoiced { get; set; }

        [JsonProperty("Commitment_Invoiced__Equipment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Commitment_Invoiced__Equipment { get; set; }

        [JsonProperty("Commitment_Invoiced__Labor", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Commitment_Invoiced__Labor { get; set; }

        /// <summary>
        /// Like the other breakdown fields, this one is independent of Commitment_Invoiced. When a
        /// sender omits it, it stays null rather than becoming zero, so summing the parts needs a
        /// null rule, for example treating null as 0.
        /// </summary>
        [JsonProperty("Commitment_Invoiced__Material", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Commitment_Invoiced__Material { get; set; }

        [JsonProperty("Commitment_Invoiced__Other", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Commitment_Invoiced__Other { get; set; }

        [JsonProperty("Commitment_Invoiced__Overhead", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Commitment_Invoiced__Overhead { get; set; }

        [JsonProperty("Commitment_Invoiced__Sub", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Commitment_Invoiced__Sub { get; set; }

        /// <summary>
        /// Cost_At_Comp and Cost_To_Comp are stored values, not derived ones. No code here computes
        /// either from JTD_Cost, Total_Estimate or Percent_Complete, so they only agree with those
        /// fields if the sender keeps them in step.
        /// </summary>
        [JsonProperty("Cost_At_Comp", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Cost_At_Comp { get; set; }

        [JsonProperty("Cost_To_Comp", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Cost_To_Comp { get; set; }

        /// <summary>
        /// The six Custom_Total_n_Total fields are numbered 1 to 6 in both their C# and JSON names.
        /// Code that reaches them by building the name from a loop index must add one: index 0 maps
        /// to Custom_Total_1_Total and index 5 to Custom_Total_6_Total.
        /// </summary>
        [JsonProperty("Custom_Total_1_Total", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Custom_Total_1_Total { get; set; }

        [JsonProperty("Custom_Total_2_Total", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Custom_Total_2_Total { get; set; }

        [JsonProperty("Custom_Total_3_Total", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Custom_Total_3_Total { get; set; }

        [JsonProperty("Custom_Total_4_Total", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Custom_Total_4_Total { get; set; }

        [JsonProperty("Custom_Total_5_Total", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Custom_Total_5_Total { get; set; }

        [JsonProperty("Custom_Total_6_Total", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Custom_Total_6_Total { get; set; }

        /// <summary>
        /// When read from JSON, a value with a trailing Z or an offset comes back with a Kind set
        /// by the serializer's DateTimeZoneHandling. A value without either comes back Unspecified,
        /// so comparing report dates from different senders may need normalising first.
        /// </summary>
        [JsonProperty("Date_of_Last_Report", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Date_of_Last_Report { get; set; }

        /// <summary>
        /// Date_Stamp holds a date, while Time_Stamp, a TimeSpan?, holds the time separately.
        /// Neither is set automatically and either can arrive without the other, so combining them
        /// into one moment needs a null check on both.
        /// </summary>
        [JsonProperty("Date_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Date_Stamp { get; set; }

        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Description { get; set; }

        [JsonProperty("Estimated_Comp_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Estimated_Comp_Date { get; set; }

        [JsonProperty("Estimated_Start_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Estimated_Start_Date { get; set; }

        /// <summary>
        /// This bool is neither nullable nor set to skip nulls, so it is always written, and a
        /// missing key leaves it false. A JSON null for it makes deserialization fail, because bool
        /// cannot hold null. For example, new ExtrasSubJob { Job = "A" } serializes to an object
        /// with exactly three keys: this one as false, Extra as null and Job as "A".
        /// </summary>
        [JsonProperty("Exempt_from_Finance_Charge")]
        public bool Exempt_from_Finance_Charge { get; set; }

        /// <summary>
        /// Extra and Job are the only string members without NullValueHandling.Ignore. A null here
        /// is written as "Extra":null rather than dropped, and a JSON null is assigned rather than
        /// skipped. Both are limited to 10 characters when validated.
        /// </summary>
        [JsonProperty("Extra")]
        [MaxLength(10)]
        public string Extra { get; set; }

        /// <summary>
        /// Extra_File_Links and Extra_Notes allow up to 15999 characters, far more than any other
        /// string here. The class treats each as a single string and does not split or parse its
        /// contents.
        /// </summary>
        [JsonProperty("Extra_File_Links", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15999)]
        public string Extra_File_Links { get; set; }

        [JsonProperty("Extra_Notes", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15999)]
        public string Extra_Notes { get; set; }

        /// <summary>
        /// Finance_Charge_Flat_Rate, Finance_Charge_Percentage and the 20-character
        /// Finance_Charge_Type are independent fields. No code here checks that the amount given
        /// matches the type, or looks at Exempt_from_Finance_Charge before either is used.
        /// </summary>
        [JsonProperty("Finance_Charge_Flat_Rate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Finance_Charge_Flat_Rate { get; set; }

        [JsonProperty("Finance_Charge_Percentage", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Finance_Charge_Percentage { get; set; }

        [JsonProperty("Finance_Charge_Type", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Finance_Charge_Type { get; set; }

        /// <summary>
        /// Job is declared among the J fields rather than next to Extra. Newtonsoft matches JSON
        /// keys to members by name, not by position, so reordering declarations does not change
        /// which values are read into which properties.
        /// </summary>
        [JsonProperty("Job")]
        [MaxLength(10)]
        public string Job { get; set; }

        /// <summary>
        /// The JTD, LM, VELTEVEX, NM, QTD, WTD and YTD groups repeat the same set of measures, but not
        /// every group has every measure. Some groups lack the Units fields and some lack
        /// Work_Billed, so code that loops over the groups must check each name.
        /// </summary>
        [JsonProperty("JTD_Adjustment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTD_Adjustment { get; set; }

        /// <summary>
        /// JTD is the only group whose Dollars_Paid is also broken down by category: Equipment,
        /// Labor, Material, Other, Overhead and Sub. LM, VELTEVEX, NM, QTD, WTD, YTD and LW carry
        /// just a single Dollars_Paid total.
        /// </summary>
        [JsonProperty("JTD_Aprvd_Contract_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTD_Aprvd_Contract_Chgs { get; set; }

        [JsonProperty("JTD_Aprvd_Estimate_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTD_Aprvd_Estimate_Chgs { get; set; }

        [JsonProperty("JTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTD_Cost { get; set; }

        [JsonProperty("JTD_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTD_Dollars_Paid { get; set; }

        [JsonProperty("JTD_Equipment_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTD_Equipment_Cost { get; set; }

        [JsonProperty("JTD_Equipment_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTD_Equipment_Dollars_Paid { get; set; }

        /// <summary>
        /// Units fields use the same decimal? type and DecimalConverter as the money fields.
        /// Nothing in the type separates a quantity from an amount, so only the name tells
        /// JTD_Equipment_Units apart from JTD_Equipment_Cost.
        /// </summary>
        [JsonProperty("JTD_Equipment_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTD_Equipment_Units { get; set; }

        [JsonProperty("JTD_Labor_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTD_Labor_Cost { get; set; }

        [JsonProperty("JTD_Labor_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTD_Labor_Dollars_Paid { get; set; }

        [JsonProperty("JTD_Labor_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTD_Labor_Units { get; set; }

        [JsonProperty("JTD_Material_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTD_Material_Cost { get; set; }

        [JsonProperty("JTD_Material_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTD_Material_Dollars_Paid { get; set; }

        [JsonProperty("JTD_Other_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTD_Other_Cost { get; set; }

        [JsonProperty("JTD_Other_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTD_Other_Dollars_Paid { get; set; }

        [JsonProperty("JTD_Overhead_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTD_Overhead_Cost { get; set; }

        [JsonProperty("JTD_Overhead_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTD_Overhead_Dollars_Paid { get; set; }

        [JsonProperty("JTD_Payments", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTD_Payments { get; set; }

        [JsonProperty("JTD_Retainage_Held", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTD_Retainage_Held { get; set; }

        /// <summary>
        /// The subcontract category is spelled differently by measure. Cost uses Subcontract
        /// (JTD_Subcontract_Cost, Total_Subcontract_Est), while amounts paid and commitments use
        /// Sub (JTD_Sub_Dollars_Paid, Commitment_Invoiced__Sub, Total_Sub_Commitment). Code that
        /// builds names by category needs both spellings.
        /// </summary>
        [JsonProperty("JTD_Sub_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTD_Sub_Dollars_Paid { get; set; }

        [JsonProperty("JTD_Subcontract_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTD_Subcontract_Cost { get; set; }

        [JsonProperty("JTD_Work_Billed", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTD_Work_Billed { get; set; }

        [JsonProperty("Lab_Hrs_To_Comp", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Lab_Hrs_To_Comp { get; set; }

        [JsonProperty("Last_Cost_Update", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Last_Cost_Update { get; set; }

        /// <summary>
        /// Last_Draw is a string of up to 15 characters, not a number or date. Sorting or comparing
        /// records by it compares text, so "10" sorts before "9".
        /// </summary>
        [JsonProperty("Last_Draw", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string Last_Draw { get; set; }

        /// <summary>
        /// LM mirrors JTD for cost by category, units, adjustments, approved changes, payments,
        /// retainage and Work_Billed. It has only the single LM_Dollars_Paid, with no per-category
        /// paid fields.
        /// </summary>
        [JsonProperty("LM_Adjustment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LM_Adjustment { get; set; }

        [JsonProperty("LM_Aprvd_Contract_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LM_Aprvd_Contract_Chgs { get; set; }

        [JsonProperty("LM_Aprvd_Estimate_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LM_Aprvd_Estimate_Chgs { get; set; }

        [JsonProperty("LM_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LM_Cost { get; set; }

        [JsonProperty("LM_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LM_Dollars_Paid { get; set; }

        [JsonProperty("LM_Equipment_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LM_Equipment_Cost { get; set; }

        [JsonProperty("LM_Equipment_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LM_Equipment_Units { get; set; }

        [JsonProperty("LM_Labor_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LM_Labor_Cost { get; set; }

        [JsonProperty("LM_Labor_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LM_Labor_Units { get; set; }

        [JsonProperty("LM_Material_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LM_Material_Cost { get; set; }

        [JsonProperty("LM_Other_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LM_Other_Cost { get; set; }

        [JsonProperty("LM_Overhead_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LM_Overhead_Cost { get; set; }

        [JsonProperty("LM_Payments", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LM_Payments { get; set; }

        [JsonProperty("LM_Retainage_Held", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LM_Retainage_Held { get; set; }

        [JsonProperty("LM_Subcontract_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LM_Subcontract_Cost { get; set; }

        [JsonProperty("LM_Work_Billed", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LM_Work_Billed { get; set; }

        /// <summary>
        /// LW appears only as LW_Cost, LW_Dollars_Paid and the two Tax_on_LW fields. It is not
        /// among the groups named on JTD_Adjustment, so code that walks those groups will not reach
        /// it unless it adds LW separately.
        /// </summary>
        [JsonProperty("LW_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LW_Cost { get; set; }

        [JsonProperty("LW_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LW_Dollars_Paid { get; set; }

        /// <summary>
        /// The miscellaneous amounts are numbered per prefix. Msc_Cat_Amt runs 1 to 4 and
        /// Msc_CC_Amt 5 to 6, so the Cat and CC series together cover 1 to 6 with no overlap. The
        /// Msc_Extra_Amt series starts again at 1 and runs to 3.
        /// </summary>
        [JsonProperty("Msc_Cat_Amt_1", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Msc_Cat_Amt_1 { get; set; }

        [JsonProperty("Msc_Cat_Amt_2", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Msc_Cat_Amt_2 { get; set; }

        [JsonProperty("Msc_Cat_Amt_3", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Msc_Cat_Amt_3 { get; set; }

        [JsonProperty("Msc_Cat_Amt_4", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Msc_Cat_Amt_4 { get; set; }

        [JsonProperty("Msc_CC_Amt_5", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Msc_CC_Amt_5 { get; set; }

        [JsonProperty("Msc_CC_Amt_6", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Msc_CC_Amt_6 { get; set; }

        [JsonProperty("Msc_Extra_Amt_1", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Msc_Extra_Amt_1 { get; set; }

        [JsonProperty("Msc_Extra_Amt_2", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Msc_Extra_Amt_2 { get; set; }

        [JsonProperty("Msc_Extra_Amt_3", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Msc_Extra_Amt_3 { get; set; }

        /// <summary>
        /// The VELTEVEX members are declared between the Msc and NM members rather than beside the
        /// other period groups. Their shape matches LM and NM: category costs, units, approved
        /// changes and Work_Billed, but no per-category paid fields.
        /// </summary>
        [JsonProperty("VELTEVEX_Adjustment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Adjustment { get; set; }

        [JsonProperty("VELTEVEX_Aprvd_Contract_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Aprvd_Contract_Chgs { get; set; }

        [JsonProperty("VELTEVEX_Aprvd_Estimate_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Aprvd_Estimate_Chgs { get; set; }

        [JsonProperty("VELTEVEX_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Cost { get; set; }

        [JsonProperty("VELTEVEX_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Dollars_Paid { get; set; }

        [JsonProperty("VELTEVEX_Equipment_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Equipment_Cost { get; set; }

        [JsonProperty("VELTEVEX_Equipment_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Equipment_Units { get; set; }

        [JsonProperty("VELTEVEX_Labor_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Labor_Cost { get; set; }

        [JsonProperty("VELTEVEX_Labor_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Labor_Units { get; set; }

        [JsonProperty("VELTEVEX_Material_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Material_Cost { get; set; }

        [JsonProperty("VELTEVEX_Other_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Other_Cost { get; set; }

        [JsonProperty("VELTEVEX_Overhead_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Overhead_Cost { get; set; }

        [JsonProperty("VELTEVEX_Payments", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Payments { get; set; }

        [JsonProperty("VELTEVEX_Retainage_Held", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Retainage_Held { get; set; }

        [JsonProperty("VELTEVEX_Subcontract_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Subcontract_Cost { get; set; }

        [JsonProperty("VELTEVEX_Work_Billed", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEX_Work_Billed { get; set; }

        /// <summary>
        /// NM repeats the LM and VELTEVEX layout exactly, measure for measure, so code written for
        /// one of these three groups can reuse the same list of suffixes for the other two.
        /// </summary>
        [JsonProperty("NM_Adjustment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NM_Adjustment { get; set; }

        [JsonProperty("NM_Aprvd_Contract_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NM_Aprvd_Contract_Chgs { get; set; }

        [JsonProperty("NM_Aprvd_Estimate_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NM_Aprvd_Estimate_Chgs { get; set; }

        [JsonProperty("NM_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NM_Cost { get; set; }

        [JsonProperty("NM_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NM_Dollars_Paid { get; set; }

        [JsonProperty("NM_Equipment_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NM_Equipment_Cost { get; set; }

        [JsonProperty("NM_Equipment_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NM_Equipment_Units { get; set; }

        [JsonProperty("NM_Labor_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NM_Labor_Cost { get; set; }

        [JsonProperty("NM_Labor_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NM_Labor_Units { get; set; }

        [JsonProperty("NM_Material_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NM_Material_Cost { get; set; }

        [JsonProperty("NM_Other_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NM_Other_Cost { get; set; }

        [JsonProperty("NM_Overhead_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NM_Overhead_Cost { get; set; }

        [JsonProperty("NM_Payments", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NM_Payments { get; set; }

        [JsonProperty("NM_Retainage_Held", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NM_Retainage_Held { get; set; }

        [JsonProperty("NM_Subcontract_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NM_Subcontract_Cost { get; set; }

        [JsonProperty("NM_Work_Billed", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NM_Work_Billed { get; set; }

        [JsonProperty("Operator_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Operator_Stamp { get; set; }

        /// <summary>
        /// Original and revised amounts are held side by side: Original_Commitment with
        /// Revised_Commitment, and Original_Contract_Amount with Revised_Contract_Amount. The class
        /// keeps both as received and does not derive a revised value from the approved, pending or
        /// verbal change fields.
        /// </summary>
        [JsonProperty("Original_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Original_Commitment { get; set; }

        [JsonProperty("Original_Contract_Amount", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Original_Contract_Amount { get; set; }

        [JsonProperty("Original_Estimate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Original_Estimate { get; set; }

        [JsonProperty("Pending_Commitment_Changes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Pending_Commitment_Changes { get; set; }

        [JsonProperty("Pending_Estimate_Changes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Pending_Estimate_Changes { get; set; }

        /// <summary>
        /// Stored as a plain decimal with no range attribute or check, so any value is accepted,
        /// including a negative one. Any bounds have to be enforced by the code that sets or reads
        /// it.
        /// </summary>
        [JsonProperty("Percent_Complete", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Percent_Complete { get; set; }

        [JsonProperty("Potential_CO_Contract_Changes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Potential_CO_Contract_Changes { get; set; }

        /// <summary>
        /// QTD and YTD carry totals only: Adjustment, both approved-change fields, Cost,
        /// Dollars_Paid, Payments, Retainage_Held and Work_Billed. They have no category costs and
        /// no units, so asking for QTD_Labor_Cost by name finds nothing.
        /// </summary>
        [JsonProperty("QTD_Adjustment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTD_Adjustment { get; set; }

        [JsonProperty("QTD_Aprvd_Contract_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTD_Aprvd_Contract_Chgs { get; set; }

        [JsonProperty("QTD_Aprvd_Estimate_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTD_Aprvd_Estimate_Chgs { get; set; }

        [JsonProperty("QTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTD_Cost { get; set; }

        [JsonProperty("QTD_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTD_Dollars_Paid { get; set; }

        [JsonProperty("QTD_Payments", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTD_Payments { get; set; }

        [JsonProperty("QTD_Retainage_Held", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTD_Retainage_Held { get; set; }

        [JsonProperty("QTD_Work_Billed", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTD_Work_Billed { get; set; }

        [JsonProperty("Revised_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Revised_Commitment { get; set; }

        [JsonProperty("Revised_Comp_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Revised_Comp_Date { get; set; }

        [JsonProperty("Revised_Contract_Amount", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Revised_Contract_Amount { get; set; }

        [JsonProperty("Revised_Start_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Revised_Start_Date { get; set; }

        [JsonProperty("State", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string State { get; set; }

        /// <summary>
        /// Status is a free string of up to 20 characters, not an enum. Any text is accepted on
        /// read, and comparisons against expected values are ordinary string comparisons made by
        /// the caller.
        /// </summary>
        [JsonProperty("Status", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Status { get; set; }

        [JsonProperty("Stored_Material", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Stored_Material { get; set; }

        /// <summary>
        /// Tax_on pairs exist for eight groups: JTD, LM, LW, VELTEVEX, NM, QTD, WTD and YTD, each
        /// with a Cost and a paid field. The WTD paid key is Tax_on_WTD_Dollars_Pd, so a name built
        /// as "Tax_on_" + group + "_Dollars_Paid" finds seven of the eight.
        /// </summary>
        [JsonProperty("Tax_on_JTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_JTD_Cost { get; set; }

        [JsonProperty("Tax_on_JTD_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_JTD_Dollars_Paid { get; set; }

        [JsonProperty("Tax_on_LM_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_LM_Cost { get; set; }

        [JsonProperty("Tax_on_LM_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_LM_Dollars_Paid { get; set; }

        [JsonProperty("Tax_on_LW_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_LW_Cost { get; set; }

        [JsonProperty("Tax_on_LW_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_LW_Dollars_Paid { get; set; }

        [JsonProperty("Tax_on_VELTEVEX_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_VELTEVEX_Cost { get; set; }

        [JsonProperty("Tax_on_VELTEVEX_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_VELTEVEX_Dollars_Paid { get; set; }

        [JsonProperty("Tax_on_NM_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_NM_Cost { get; set; }

        [JsonProperty("Tax_on_NM_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_NM_Dollars_Paid { get; set; }

        [JsonProperty("Tax_on_QTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_QTD_Cost { get; set; }

        [JsonProperty("Tax_on_QTD_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_QTD_Dollars_Paid { get; set; }

        [JsonProperty("Tax_on_WTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_WTD_Cost { get; set; }

        [JsonProperty("Tax_on_WTD_Dollars_Pd", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_WTD_Dollars_Pd { get; set; }

        [JsonProperty("Tax_on_YTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_YTD_Cost { get; set; }

        [JsonProperty("Tax_on_YTD_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Tax_on_YTD_Dollars_Paid { get; set; }

        /// <summary>
        /// Newtonsoft writes a TimeSpan by default as text such as "13:45:00" and reads it back
        /// from the same form. A number or a full date-time string in this key does not parse as a
        /// TimeSpan by default.
        /// </summary>
        [JsonProperty("Time_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public TimeSpan? Time_Stamp { get; set; }

        /// <summary>
        /// Totals come as a commitment and an estimate per category. Only Equipment and Labor also
        /// have a Units_Est field, matching the categories that have units in the period groups.
        /// </summary>
        [JsonProperty("Total_Equipment_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Total_Equipment_Commitment { get; set; }

        [JsonProperty("Total_Equipment_Estimate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Total_Equipment_Estimate { get; set; }

        [JsonProperty("Total_Equipment_Units_Est", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Total_Equipment_Units_Est { get; set; }

        [JsonProperty("Total_Estimate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Total_Estimate { get; set; }

        [JsonProperty("Total_Labor_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Total_Labor_Commitment { get; set; }

        [JsonProperty("Total_Labor_Estimate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Total_Labor_Estimate { get; set; }

        [JsonProperty("Total_Labor_Units_Est", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Total_Labor_Units_Est { get; set; }

        [JsonProperty("Total_Material_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Total_Material_Commitment { get; set; }

        [JsonProperty("Total_Material_Estimate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Total_Material_Estimate { get; set; }

        [JsonProperty("Total_Other_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Total_Other_Commitment { get; set; }

        [JsonProperty("Total_Other_Estimate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Total_Other_Estimate { get; set; }

        [JsonProperty("Total_Overhead_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Total_Overhead_Commitment { get; set; }

        [JsonProperty("Total_Overhead_Estimate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Total_Overhead_Estimate { get; set; }

        [JsonProperty("Total_Sub_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Total_Sub_Commitment { get; set; }

        [JsonProperty("Total_Subcontract_Est", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Total_Subcontract_Est { get; set; }

        /// <summary>
        /// Total_Tax_Amount is stored on its own. Nothing here sums it from the Tax_on fields, so
        /// it need not equal any combination of them.
        /// </summary>
        [JsonProperty("Total_Tax_Amount", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Total_Tax_Amount { get; set; }

        [JsonProperty("Verbal_Okay_Contract_Changes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? Verbal_Okay_Contract_Changes { get; set; }

        /// <summary>
        /// WTD has cost and units for Equipment and Labor only, plus total Cost and Dollars_Paid.
        /// It has no Adjustment, approved changes, Payments, Retainage_Held or Work_Billed, unlike
        /// every other named group except LW.
        /// </summary>
        [JsonProperty("WTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? WTD_Cost { get; set; }

        [JsonProperty("WTD_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? WTD_Dollars_Paid { get; set; }

        [JsonProperty("WTD_Equipment_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? WTD_Equipment_Cost { get; set; }

        [JsonProperty("WTD_Equipment_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? WTD_Equipment_Units { get; set; }

        [JsonProperty("WTD_Labor_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? WTD_Labor_Cost { get; set; }

        [JsonProperty("WTD_Labor_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? WTD_Labor_Units { get; set; }

        [JsonProperty("YTD_Adjustment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTD_Adjustment { get; set; }

        [JsonProperty("YTD_Aprvd_Contract_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTD_Aprvd_Contract_Chgs { get; set; }

        [JsonProperty("YTD_Aprvd_Estimate_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTD_Aprvd_Estimate_Chgs { get; set; }

        [JsonProperty("YTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTD_Cost { get; set; }

        [JsonProperty("YTD_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTD_Dollars_Paid { get; set; }

        [JsonProperty("YTD_Payments", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTD_Payments { get; set; }

        [JsonProperty("YTD_Retainage_Held", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTD_Retainage_Held { get; set; }

        [JsonProperty("YTD_Work_Billed", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTD_Work_Billed { get; set; }

        /// <summary>
        /// ZIP_Code is a string of up to 10 characters, which fits a form like 12345-6789. Leading
        /// zeros and a hyphen survive a round trip. Changing it to a numeric type would drop both.
        /// </summary>
        [JsonProperty("ZIP_Code", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string ZIP_Code { get; set; }
#endregion
    }
}
