/*
 * Holds one record as a flat set of auto-properties that Json.NET maps to and from
 * underscore-separated JSON keys. Nothing here computes, checks or links values, so every total,
 * date and text field travels exactly as the caller sets it. Almost every member is nullable and
 * marked NullValueHandling.Ignore, so a null property drops its key from the output, and a missing
 * key on reading leaves the property at its default. Job, Extra and ExemptfromFinanceCharge are
 * written even when unset under default serializer settings. Decimal members pass through
 * DecimalConverter, and the MaxLength limits take effect only when DataAnnotations validation is
 * run on an instance.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Velrilin.SystemInterface.Sage300.jc.v1.extra_sub_jobs
{
    /// <summary>
    /// Plain data holder with no constructor, methods or shared state. A new instance has every
    /// nullable property null, ExemptfromFinanceCharge false, and Job and Extra null. Serialized
    /// with default settings, that instance yields only the keys Exempt_from_Finance_Charge
    /// (false), Extra (null) and Job (null), because every other property skips nulls. JsonProperty
    /// fixes each key, so a C# property can be renamed without changing the JSON, but editing a key
    /// string changes what is read and written. Incoming keys that match no property are ignored
    /// under Json.NET's default MissingMemberHandling.
    /// </summary>
    public class ExtrasSubJob
    {
        /// <summary>
        /// DateTime? with no converter, so Json.NET's own date handling reads and writes it. Under
        /// the default RoundtripKind handling, the value's Kind decides whether the text carries a
        /// Z, an offset or neither. Nothing here requires ActualStartDate to come before this
        /// value.
        /// </summary>
        [JsonProperty("Actual_Complete_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? ActualCompleteDate { get; set; }

        [JsonProperty("Actual_Start_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? ActualStartDate { get; set; }

        /// <summary>
        /// MaxLength(30) is a DataAnnotations rule that Json.NET ignores, so a longer string
        /// serializes and deserializes unchanged. Only a validation pass, such as
        /// Validator.TryValidateObject with validateAllProperties set, reports it. Example: a
        /// 31-character value fails that check, a 30-character value passes, and null passes
        /// because MaxLength does not test null.
        /// </summary>
        [JsonProperty("Address_1", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Address1 { get; set; }

        /// <summary>
        /// Same 30-character limit as Address1 but independent of it. Address2 may be set while
        /// Address1 is null, and each key is omitted on its own when null.
        /// </summary>
        [JsonProperty("Address_2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Address2 { get; set; }

        /// <summary>
        /// First of the decimal fields routed through DecimalConverter. When writing, Json.NET
        /// checks NullValueHandling.Ignore before it reaches a member converter, so a null value
        /// here is dropped without the converter being called.
        /// </summary>
        [JsonProperty("Approved_Commitment_Changes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? ApprovedCommitmentChanges { get; set; }

        /// <summary>
        /// Any decimal is accepted, including zero and negatives. Nothing in this class derives it
        /// from other totals or checks it against them.
        /// </summary>
        [JsonProperty("Billing_Balance", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? BillingBalance { get; set; }

        /// <summary>
        /// Shorter limit than the address lines. A 16-character city still serializes and fails
        /// only under DataAnnotations validation.
        /// </summary>
        [JsonProperty("City", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string City { get; set; }

        /// <summary>
        /// One of several contract-change amounts kept as separate properties, with
        /// PotentialCOContractChanges, VerbalOkayContractChanges and the Aprvd_Contract_Chgs period
        /// fields. This class does not add any of them into another or into RevisedContractAmount.
        /// </summary>
        [JsonProperty("CO_Request_Contract_Changes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? CORequestContractChanges { get; set; }

        /// <summary>
        /// A total that sits beside six split fields (Equipment, Labor, Material, Other, Overhead,
        /// Sub), and the class does not keep it equal to their sum. Example: setting
        /// CommitmentInvoicedLabor to 100 and CommitmentInvoicedMaterial to 50 leaves this property
        /// null. Its key is then omitted unless the caller also sets it, for instance to 150.
        /// </summary>
        [JsonProperty("Commitment_Invoiced", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? CommitmentInvoiced { get; set; }

        /// <summary>
        /// The JSON key has a double underscore between Commitment_Invoiced and Equipment, as do
        /// the five split keys after it. The C# name drops both underscores. A key edited to a
        /// single underscore no longer matches incoming data, since Json.NET's case-insensitive
        /// fallback does not ignore underscores.
        /// </summary>
        [JsonProperty("Commitment_Invoiced__Equipment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? CommitmentInvoicedEquipment { get; set; }

        [JsonProperty("Commitment_Invoiced__Labor", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? CommitmentInvoicedLabor { get; set; }

        [JsonProperty("Commitment_Invoiced__Material", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? CommitmentInvoicedMaterial { get; set; }

        [JsonProperty("Commitment_Invoiced__Other", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? CommitmentInvoicedOther { get; set; }

        [JsonProperty("Commitment_Invoiced__Overhead", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? CommitmentInvoicedOverhead { get; set; }

        [JsonProperty("Commitment_Invoiced__Sub", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? CommitmentInvoicedSub { get; set; }

        /// <summary>
        /// CostAtComp and CostToComp are separate inputs. This class computes neither from the
        /// other or from JTDCost, so each is null and omitted until set.
        /// </summary>
        [JsonProperty("Cost_At_Comp", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? CostAtComp { get; set; }

        [JsonProperty("Cost_To_Comp", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? CostToComp { get; set; }

        /// <summary>
        /// Six custom totals follow the key shape Custom_Total_N_Total, with N from 1 to 6. The
        /// number sits in the middle of the key, so a key built by appending a number to
        /// Custom_Total would not match.
        /// </summary>
        [JsonProperty("Custom_Total_1_Total", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? CustomTotal1Total { get; set; }

        [JsonProperty("Custom_Total_2_Total", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? CustomTotal2Total { get; set; }

        [JsonProperty("Custom_Total_3_Total", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? CustomTotal3Total { get; set; }

        [JsonProperty("Custom_Total_4_Total", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? CustomTotal4Total { get; set; }

        [JsonProperty("Custom_Total_5_Total", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? CustomTotal5Total { get; set; }

        [JsonProperty("Custom_Total_6_Total", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? CustomTotal6Total { get; set; }

        /// <summary>
        /// Nullable like the other dates, so a missing key deserializes to null rather than
        /// DateTime.MinValue. This keeps an absent value distinct from any real date.
        /// </summary>
        [JsonProperty("Date_of_Last_Report", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DateofLastReport { get; set; }

        /// <summary>
        /// DateStamp, TimeStamp and OperatorStamp are set independently. The stamp's date and time
        /// live in two separate properties, and nothing here combines TimeStamp into DateStamp or
        /// fills either one automatically.
        /// </summary>
        [JsonProperty("Date_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DateStamp { get; set; }

        /// <summary>
        /// Limited to 30 characters, the same as the address lines. Like every MaxLength here, it
        /// has no effect on serialization.
        /// </summary>
        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Description { get; set; }

        /// <summary>
        /// Estimated, actual and revised start and completion dates form three separate pairs. The
        /// class does not order them, compare them or copy one into another.
        /// </summary>
        [JsonProperty("Estimated_Comp_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? EstimatedCompDate { get; set; }

        [JsonProperty("Estimated_Start_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? EstimatedStartDate { get; set; }

        /// <summary>
        /// Non-nullable bool with no NullValueHandling, so it is written on every serialization, as
        /// false when never set. Output cannot show the difference between not set and false. On
        /// reading, a missing key leaves false, while a JSON null for this key makes Json.NET
        /// throw, because bool cannot hold null.
        /// </summary>
        [JsonProperty("Exempt_from_Finance_Charge")]
        public bool ExemptfromFinanceCharge { get; set; }

        /// <summary>
        /// Has no NullValueHandling of its own, so when null it follows the serializer's setting,
        /// which by default writes "Extra": null rather than omitting the key. MaxLength(10) is
        /// checked only by DataAnnotations validation.
        /// </summary>
        [JsonProperty("Extra")]
        [MaxLength(10)]
        public string Extra { get; set; }

        /// <summary>
        /// MaxLength(15999) permits long free text. Json.NET escapes quotes and line breaks inside
        /// the string on writing, so embedded newlines round-trip intact.
        /// </summary>
        [JsonProperty("Extra_File_Links", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15999)]
        public string ExtraFileLinks { get; set; }

        /// <summary>
        /// Same 15999 limit as ExtraFileLinks. A 16000-character note still serializes and fails
        /// only a validation pass.
        /// </summary>
        [JsonProperty("Extra_Notes", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15999)]
        public string ExtraNotes { get; set; }

        /// <summary>
        /// The flat rate, the percentage and FinanceChargeType are stored side by side, with no
        /// rule linking them to each other or to ExemptfromFinanceCharge. An instance may carry
        /// both a flat rate and a percentage while marked exempt, and all of them go out as set.
        /// </summary>
        [JsonProperty("Finance_Charge_Flat_Rate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? FinanceChargeFlatRate { get; set; }

        [JsonProperty("Finance_Charge_Percentage", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? FinanceChargePercentage { get; set; }

        /// <summary>
        /// Free text up to 20 characters. No list of allowed values is enforced here, so any string
        /// passes through to the JSON.
        /// </summary>
        [JsonProperty("Finance_Charge_Type", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string FinanceChargeType { get; set; }

        /// <summary>
        /// Like Extra, has no NullValueHandling and is written even when null under default
        /// settings. With Extra, it is one of only two strings present in every output. It shares
        /// Extra's 10-character limit.
        /// </summary>
        [JsonProperty("Job")]
        [MaxLength(10)]
        public string Job { get; set; }

        /// <summary>
        /// Starts the JTD_ group of 22 decimals. The first eight are Adjustment, the two
        /// approved-change fields, Cost, Dollars_Paid, Payments, Retainage_Held and Work_Billed.
        /// The rest are Cost and Dollars_Paid for each of Equipment, Labor, Material, Other,
        /// Overhead and Sub, plus Units for Equipment and Labor. The class does not total the
        /// category fields into JTDCost or JTDDollarsPaid.
        /// </summary>
        [JsonProperty("JTD_Adjustment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDAdjustment { get; set; }

        [JsonProperty("JTD_Aprvd_Contract_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDAprvdContractChgs { get; set; }

        [JsonProperty("JTD_Aprvd_Estimate_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDAprvdEstimateChgs { get; set; }

        /// <summary>
        /// Independent of the category costs. Example: JTDLaborCost 300 and JTDMaterialCost 200
        /// leave this null unless it is set. If it is set to 450, 450 goes out as given, with no
        /// check against 500.
        /// </summary>
        [JsonProperty("JTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDCost { get; set; }

        [JsonProperty("JTD_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDDollarsPaid { get; set; }

        [JsonProperty("JTD_Equipment_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDEquipmentCost { get; set; }

        [JsonProperty("JTD_Equipment_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDEquipmentDollarsPaid { get; set; }

        /// <summary>
        /// Units are decimal like the money fields and go through the same converter. The property
        /// type holds fractional quantities such as 2.5. In this group, only Equipment and Labor
        /// carry a Units member.
        /// </summary>
        [JsonProperty("JTD_Equipment_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDEquipmentUnits { get; set; }

        [JsonProperty("JTD_Labor_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDLaborCost { get; set; }

        [JsonProperty("JTD_Labor_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDLaborDollarsPaid { get; set; }

        [JsonProperty("JTD_Labor_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDLaborUnits { get; set; }

        [JsonProperty("JTD_Material_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDMaterialCost { get; set; }

        [JsonProperty("JTD_Material_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDMaterialDollarsPaid { get; set; }

        [JsonProperty("JTD_Other_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDOtherCost { get; set; }

        [JsonProperty("JTD_Other_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDOtherDollarsPaid { get; set; }

        [JsonProperty("JTD_Overhead_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDOverheadCost { get; set; }

        [JsonProperty("JTD_Overhead_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDOverheadDollarsPaid { get; set; }

        [JsonProperty("JTD_Payments", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDPayments { get; set; }

        [JsonProperty("JTD_Retainage_Held", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDRetainageHeld { get; set; }

        /// <summary>
        /// The Sub category uses two key stems: Sub_Dollars_Paid here and Subcontract_Cost in the
        /// next property. Each must keep its exact spelling to match incoming JSON.
        /// </summary>
        [JsonProperty("JTD_Sub_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDSubDollarsPaid { get; set; }

        [JsonProperty("JTD_Subcontract_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDSubcontractCost { get; set; }

        /// <summary>
        /// Last of the JTD_ group. Like the others, it is not derived from the QTD_ or YTD_ billing
        /// fields.
        /// </summary>
        [JsonProperty("JTD_Work_Billed", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDWorkBilled { get; set; }

        /// <summary>
        /// An hours figure held as decimal alongside the money fields. Nothing here converts it or
        /// links it to JTDLaborUnits or TotalLaborUnitsEst.
        /// </summary>
        [JsonProperty("Lab_Hrs_To_Comp", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LabHrsToComp { get; set; }

        /// <summary>
        /// Nullable date with no converter, read and written by Json.NET's default date handling.
        /// It is not updated when any cost property changes.
        /// </summary>
        [JsonProperty("Last_Cost_Update", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? LastCostUpdate { get; set; }

        /// <summary>
        /// Stored as a string of up to 15 characters, not as a number or date. The text is kept
        /// verbatim, with no parsing in this class.
        /// </summary>
        [JsonProperty("Last_Draw", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(15)]
        public string LastDraw { get; set; }

        /// <summary>
        /// The LM_ fields hold last-month figures, in parallel with VELTEVEX_ and NM_. Each is sent or
        /// omitted on its own, according to whether it is null.
        /// </summary>
        [JsonProperty("LM_Adjustment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LMAdjustment { get; set; }

        /// <summary>
        /// The 16 LM_ members are Adjustment, the two approved-change fields, Cost, Dollars_Paid,
        /// Payments, Retainage_Held, Work_Billed, one Cost for each category (Equipment, Labor,
        /// Material, Other, Overhead, Subcontract) and Units for Equipment and Labor. Unlike JTD_,
        /// this set has no per-category Dollars_Paid.
        /// </summary>
        [JsonProperty("LM_Aprvd_Contract_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LMAprvdContractChgs { get; set; }

        [JsonProperty("LM_Aprvd_Estimate_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LMAprvdEstimateChgs { get; set; }

        /// <summary>
        /// LMCost is not the sum of the LM_ category costs. This class does not roll LM_ values
        /// into the matching JTD_, QTD_ or YTD_ fields.
        /// </summary>
        [JsonProperty("LM_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LMCost { get; set; }

        [JsonProperty("LM_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LMDollarsPaid { get; set; }

        [JsonProperty("LM_Equipment_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LMEquipmentCost { get; set; }

        [JsonProperty("LM_Equipment_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LMEquipmentUnits { get; set; }

        [JsonProperty("LM_Labor_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LMLaborCost { get; set; }

        [JsonProperty("LM_Labor_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LMLaborUnits { get; set; }

        [JsonProperty("LM_Material_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LMMaterialCost { get; set; }

        [JsonProperty("LM_Other_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LMOtherCost { get; set; }

        [JsonProperty("LM_Overhead_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LMOverheadCost { get; set; }

        [JsonProperty("LM_Payments", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LMPayments { get; set; }

        [JsonProperty("LM_Retainage_Held", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LMRetainageHeld { get; set; }

        [JsonProperty("LM_Subcontract_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LMSubcontractCost { get; set; }

        [JsonProperty("LM_Work_Billed", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LMWorkBilled { get; set; }

        /// <summary>
        /// The LW_ set has only Cost and Dollars_Paid, with Tax_on_LW_ counterparts further down.
        /// It has no adjustment, billing or category members.
        /// </summary>
        [JsonProperty("LW_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LWCost { get; set; }

        [JsonProperty("LW_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? LWDollarsPaid { get; set; }

        /// <summary>
        /// Three numbered families share the Msc_ prefix: Msc_Cat_Amt_1 to 4, Msc_CC_Amt_5 and 6,
        /// and Msc_Extra_Amt_1 to 3. Because each family is numbered differently, the keys must be
        /// copied exactly rather than generated from one pattern.
        /// </summary>
        [JsonProperty("Msc_Cat_Amt_1", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? MscCatAmt1 { get; set; }

        [JsonProperty("Msc_Cat_Amt_2", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? MscCatAmt2 { get; set; }

        [JsonProperty("Msc_Cat_Amt_3", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? MscCatAmt3 { get; set; }

        [JsonProperty("Msc_Cat_Amt_4", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? MscCatAmt4 { get; set; }

        /// <summary>
        /// The CC family starts at 5 and has no Msc_CC_Amt_1 through 4 here. An incoming payload
        /// carrying such keys has them dropped on reading under default settings.
        /// </summary>
        [JsonProperty("Msc_CC_Amt_5", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? MscCCAmt5 { get; set; }

        [JsonProperty("Msc_CC_Amt_6", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? MscCCAmt6 { get; set; }

        /// <summary>
        /// The Msc_Extra_Amt family restarts its numbering at 1 and runs to 3. It is independent of
        /// the Cat and CC amounts.
        /// </summary>
        [JsonProperty("Msc_Extra_Amt_1", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? MscExtraAmt1 { get; set; }

        [JsonProperty("Msc_Extra_Amt_2", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? MscExtraAmt2 { get; set; }

        [JsonProperty("Msc_Extra_Amt_3", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? MscExtraAmt3 { get; set; }

        /// <summary>
        /// The VELTEVEX_ fields hold month-to-date figures. They mirror the LM_ and NM_ sets field for
        /// field.
        /// </summary>
        [JsonProperty("VELTEVEX_Adjustment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXAdjustment { get; set; }

        /// <summary>
        /// In this set, both the wire keys and the C# names keep the VELTEVEX prefix unchanged.
        /// Tax_on_VELTEVEX_Cost and Tax_on_VELTEVEX_Dollars_Paid are the only other members that
        /// use it.
        /// </summary>
        [JsonProperty("VELTEVEX_Aprvd_Contract_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXAprvdContractChgs { get; set; }

        [JsonProperty("VELTEVEX_Aprvd_Estimate_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXAprvdEstimateChgs { get; set; }

        /// <summary>
        /// Like LMCost and NMCost, not summed from the category costs in its own set. The three
        /// sets share no storage, so changing a value in one leaves the others untouched.
        /// </summary>
        [JsonProperty("VELTEVEX_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXCost { get; set; }

        [JsonProperty("VELTEVEX_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXDollarsPaid { get; set; }

        [JsonProperty("VELTEVEX_Equipment_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXEquipmentCost { get; set; }

        [JsonProperty("VELTEVEX_Equipment_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXEquipmentUnits { get; set; }

        [JsonProperty("VELTEVEX_Labor_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXLaborCost { get; set; }

        [JsonProperty("VELTEVEX_Labor_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXLaborUnits { get; set; }

        [JsonProperty("VELTEVEX_Material_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXMaterialCost { get; set; }

        [JsonProperty("VELTEVEX_Other_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXOtherCost { get; set; }

        [JsonProperty("VELTEVEX_Overhead_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXOverheadCost { get; set; }

        [JsonProperty("VELTEVEX_Payments", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXPayments { get; set; }

        [JsonProperty("VELTEVEX_Retainage_Held", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXRetainageHeld { get; set; }

        [JsonProperty("VELTEVEX_Subcontract_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXSubcontractCost { get; set; }

        [JsonProperty("VELTEVEX_Work_Billed", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXWorkBilled { get; set; }

        /// <summary>
        /// The NM_ fields mirror the LM_ and VELTEVEX_ sets field for field.
        /// </summary>
        [JsonProperty("NM_Adjustment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NMAdjustment { get; set; }

        /// <summary>
        /// Same 16-member layout as LM_ and VELTEVEX_. A field added to one of the three sets has
        /// no matching slot in the others unless it is added there as well.
        /// </summary>
        [JsonProperty("NM_Aprvd_Contract_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NMAprvdContractChgs { get; set; }

        [JsonProperty("NM_Aprvd_Estimate_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NMAprvdEstimateChgs { get; set; }

        [JsonProperty("NM_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NMCost { get; set; }

        [JsonProperty("NM_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NMDollarsPaid { get; set; }

        [JsonProperty("NM_Equipment_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NMEquipmentCost { get; set; }

        [JsonProperty("NM_Equipment_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NMEquipmentUnits { get; set; }

        [JsonProperty("NM_Labor_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NMLaborCost { get; set; }

        [JsonProperty("NM_Labor_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NMLaborUnits { get; set; }

        [JsonProperty("NM_Material_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NMMaterialCost { get; set; }

        [JsonProperty("NM_Other_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NMOtherCost { get; set; }

        [JsonProperty("NM_Overhead_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NMOverheadCost { get; set; }

        [JsonProperty("NM_Payments", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NMPayments { get; set; }

        [JsonProperty("NM_Retainage_Held", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NMRetainageHeld { get; set; }

        [JsonProperty("NM_Subcontract_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NMSubcontractCost { get; set; }

        [JsonProperty("NM_Work_Billed", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NMWorkBilled { get; set; }

        /// <summary>
        /// Free text up to 20 characters, set by the caller. Nothing in this class fills or
        /// refreshes it.
        /// </summary>
        [JsonProperty("Operator_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string OperatorStamp { get; set; }

        /// <summary>
        /// Original and revised commitment, contract and estimate values are all separate inputs.
        /// Example: OriginalCommitment 1000 with ApprovedCommitmentChanges 200 leaves
        /// RevisedCommitment null until the caller sets it.
        /// </summary>
        [JsonProperty("Original_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? OriginalCommitment { get; set; }

        [JsonProperty("Original_Contract_Amount", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? OriginalContractAmount { get; set; }

        [JsonProperty("Original_Estimate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? OriginalEstimate { get; set; }

        [JsonProperty("Pending_Commitment_Changes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PendingCommitmentChanges { get; set; }

        [JsonProperty("Pending_Estimate_Changes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PendingEstimateChanges { get; set; }

        /// <summary>
        /// Decimal with no range check here. The class fixes no scale, so values below 0 or above
        /// 100 pass through unchanged.
        /// </summary>
        [JsonProperty("Percent_Complete", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PercentComplete { get; set; }

        [JsonProperty("Potential_CO_Contract_Changes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? PotentialCOContractChanges { get; set; }

        /// <summary>
        /// The QTD_ and YTD_ sets each have the same eight members: Adjustment, the two
        /// approved-change fields, Cost, Dollars_Paid, Payments, Retainage_Held and Work_Billed.
        /// Neither set has a per-category breakdown.
        /// </summary>
        [JsonProperty("QTD_Adjustment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDAdjustment { get; set; }

        [JsonProperty("QTD_Aprvd_Contract_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDAprvdContractChgs { get; set; }

        [JsonProperty("QTD_Aprvd_Estimate_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDAprvdEstimateChgs { get; set; }

        [JsonProperty("QTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDCost { get; set; }

        [JsonProperty("QTD_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDDollarsPaid { get; set; }

        [JsonProperty("QTD_Payments", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDPayments { get; set; }

        [JsonProperty("QTD_Retainage_Held", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDRetainageHeld { get; set; }

        [JsonProperty("QTD_Work_Billed", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDWorkBilled { get; set; }

        /// <summary>
        /// Independent of OriginalCommitment, PendingCommitmentChanges and
        /// ApprovedCommitmentChanges. No member here recalculates it.
        /// </summary>
        [JsonProperty("Revised_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? RevisedCommitment { get; set; }

        /// <summary>
        /// Revised dates are stored separately from the estimated and actual ones. Setting one
        /// never clears or replaces another.
        /// </summary>
        [JsonProperty("Revised_Comp_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? RevisedCompDate { get; set; }

        /// <summary>
        /// Not derived from OriginalContractAmount or any change amount. Example:
        /// OriginalContractAmount 5000 with JTDAprvdContractChgs 250 still leaves this null until
        /// it is set.
        /// </summary>
        [JsonProperty("Revised_Contract_Amount", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? RevisedContractAmount { get; set; }

        [JsonProperty("Revised_Start_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? RevisedStartDate { get; set; }

        /// <summary>
        /// Limited to 4 characters, checked only under DataAnnotations validation. A longer value
        /// serializes unchanged.
        /// </summary>
        [JsonProperty("State", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string State { get; set; }

        /// <summary>
        /// Free text up to 20 characters with no enforced set of values. It has no effect on any
        /// other property.
        /// </summary>
        [JsonProperty("Status", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Status { get; set; }

        /// <summary>
        /// A standalone decimal. It is not added into JTDMaterialCost, TotalMaterialEstimate or any
        /// other total here.
        /// </summary>
        [JsonProperty("Stored_Material", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? StoredMaterial { get; set; }

        /// <summary>
        /// The Tax_on_ group has a Cost and a Dollars_Paid member for each of JTD, LM, LW,
        /// VELTEVEX, NM, QTD, WTD and YTD, sixteen in all. None is computed from its base field or
        /// from TotalTaxAmount.
        /// </summary>
        [JsonProperty("Tax_on_JTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonJTDCost { get; set; }

        [JsonProperty("Tax_on_JTD_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonJTDDollarsPaid { get; set; }

        [JsonProperty("Tax_on_LM_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonLMCost { get; set; }

        [JsonProperty("Tax_on_LM_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonLMDollarsPaid { get; set; }

        [JsonProperty("Tax_on_LW_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonLWCost { get; set; }

        [JsonProperty("Tax_on_LW_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonLWDollarsPaid { get; set; }

        [JsonProperty("Tax_on_VELTEVEX_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonVELTEVEXCost { get; set; }

        [JsonProperty("Tax_on_VELTEVEX_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonVELTEVEXDollarsPaid { get; set; }

        [JsonProperty("Tax_on_NM_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonNMCost { get; set; }

        [JsonProperty("Tax_on_NM_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonNMDollarsPaid { get; set; }

        [JsonProperty("Tax_on_QTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonQTDCost { get; set; }

        [JsonProperty("Tax_on_QTD_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonQTDDollarsPaid { get; set; }

        [JsonProperty("Tax_on_WTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonWTDCost { get; set; }

        /// <summary>
        /// This key ends in Dollars_Pd, unlike the Dollars_Paid ending of every other Tax_on_ key.
        /// A key generated from the common pattern would miss this field.
        /// </summary>
        [JsonProperty("Tax_on_WTD_Dollars_Pd", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonWTDDollarsPd { get; set; }

        [JsonProperty("Tax_on_YTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonYTDCost { get; set; }

        [JsonProperty("Tax_on_YTD_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonYTDDollarsPaid { get; set; }

        /// <summary>
        /// TimeSpan? without a converter, so Json.NET writes it as TimeSpan's standard text. For
        /// example, 1 hour 30 minutes is written as "01:30:00", and that string parses back to the
        /// same value.
        /// </summary>
        [JsonProperty("Time_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public TimeSpan? TimeStamp { get; set; }

        /// <summary>
        /// The Total_ group holds commitment and estimate figures for each category, plus units
        /// estimates for Equipment and Labor. TotalEstimate is not summed from the category
        /// estimates.
        /// </summary>
        [JsonProperty("Total_Equipment_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalEquipmentCommitment { get; set; }

        [JsonProperty("Total_Equipment_Estimate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalEquipmentEstimate { get; set; }

        [JsonProperty("Total_Equipment_Units_Est", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalEquipmentUnitsEst { get; set; }

        [JsonProperty("Total_Estimate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalEstimate { get; set; }

        [JsonProperty("Total_Labor_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalLaborCommitment { get; set; }

        [JsonProperty("Total_Labor_Estimate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalLaborEstimate { get; set; }

        [JsonProperty("Total_Labor_Units_Est", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalLaborUnitsEst { get; set; }

        [JsonProperty("Total_Material_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalMaterialCommitment { get; set; }

        [JsonProperty("Total_Material_Estimate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalMaterialEstimate { get; set; }

        [JsonProperty("Total_Other_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalOtherCommitment { get; set; }

        [JsonProperty("Total_Other_Estimate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalOtherEstimate { get; set; }

        [JsonProperty("Total_Overhead_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalOverheadCommitment { get; set; }

        [JsonProperty("Total_Overhead_Estimate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalOverheadEstimate { get; set; }

        /// <summary>
        /// Subcontract totals use two stems: Total_Sub_Commitment and Total_Subcontract_Est, with
        /// Est rather than Estimate. Both keys must keep these exact spellings.
        /// </summary>
        [JsonProperty("Total_Sub_Commitment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalSubCommitment { get; set; }

        [JsonProperty("Total_Subcontract_Est", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalSubcontractEst { get; set; }

        /// <summary>
        /// Held separately from the sixteen Tax_on_ fields. It is not their sum here.
        /// </summary>
        [JsonProperty("Total_Tax_Amount", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalTaxAmount { get; set; }

        /// <summary>
        /// Another contract-change amount kept apart from CORequestContractChanges and
        /// PotentialCOContractChanges. None of the three feeds another.
        /// </summary>
        [JsonProperty("Verbal_Okay_Contract_Changes", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? VerbalOkayContractChanges { get; set; }

        /// <summary>
        /// The WTD_ set has six members: Cost, Dollars_Paid, and Cost plus Units for Equipment and
        /// Labor only. It has no material, other, overhead or subcontract field.
        /// </summary>
        [JsonProperty("WTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? WTDCost { get; set; }

        [JsonProperty("WTD_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? WTDDollarsPaid { get; set; }

        [JsonProperty("WTD_Equipment_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? WTDEquipmentCost { get; set; }

        [JsonProperty("WTD_Equipment_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? WTDEquipmentUnits { get; set; }

        [JsonProperty("WTD_Labor_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? WTDLaborCost { get; set; }

        [JsonProperty("WTD_Labor_Units", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? WTDLaborUnits { get; set; }

        /// <summary>
        /// Mirrors the eight-member QTD_ set. This class does not accumulate either set from LM_,
        /// VELTEVEX_ or NM_ values.
        /// </summary>
        [JsonProperty("YTD_Adjustment", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDAdjustment { get; set; }

        [JsonProperty("YTD_Aprvd_Contract_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDAprvdContractChgs { get; set; }

        [JsonProperty("YTD_Aprvd_Estimate_Chgs", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDAprvdEstimateChgs { get; set; }

        [JsonProperty("YTD_Cost", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDCost { get; set; }

        [JsonProperty("YTD_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDDollarsPaid { get; set; }

        [JsonProperty("YTD_Payments", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDPayments { get; set; }

        [JsonProperty("YTD_Retainage_Held", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDRetainageHeld { get; set; }

        [JsonProperty("YTD_Work_Billed", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDWorkBilled { get; set; }

        /// <summary>
        /// Kept as a string of up to 10 characters rather than a number, so leading zeros survive.
        /// Like every MaxLength here, the limit applies only under DataAnnotations validation.
        /// </summary>
        [JsonProperty("ZIP_Code", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string ZIPCode { get; set; }
    }
}
