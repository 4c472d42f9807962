/*
 * Holds one cost code record as a flat set of properties that Json.NET reads from and writes to
 * JSON, using the key name given in each JsonProperty attribute. The class has no logic and no
 * shared state: every member is a public auto-property, so values pass through unchanged and no
 * total is derived from its parts. Every amount is a nullable decimal routed through
 * DecimalConverter, and dates are nullable DateTime. Every string carries a MaxLength that only
 * DataAnnotations validation reads. Period figures are grouped by key prefix, and the four bool
 * members have no null state.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1._Models
{
    /// <summary>
    /// Json.NET builds instances through the implicit parameterless constructor. A key absent from
    /// the input leaves its property at the default, which is null for nullable members and false
    /// for the bools. By default an input key that matches no property is skipped without error, so
    /// a misspelled key string loses data silently.
    /// </summary>
    public class CostCode
    {
        /// <summary>
        /// MaxLength(20) is not enforced during deserialization, so a 25-character value is stored
        /// as is. It fails only when the object goes through DataAnnotations validation, for
        /// example Validator.TryValidateObject with validateAllProperties set to true.
        /// </summary>
        [JsonProperty("Accumulate_As", NullValueHandling = NullValueHandling.Ignore), MaxLength(20)]
        public string AccumulateAs { get; set; }
        
        /// <summary>
        /// NullValueHandling.Ignore acts in both directions. A null date is left out of written
        /// JSON instead of being written as null, and an explicit null in the input is skipped, so
        /// the property keeps whatever value it already had.
        /// </summary>
        [JsonProperty("Actual_Complete_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? ActualCompleteDate { get; set; }
        
        /// <summary>
        /// Nothing ties this date to ActualCompleteDate. A completion date earlier than the start
        /// date is accepted and round-trips unchanged.
        /// </summary>
        [JsonProperty("Actual_Start_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? ActualStartDate { get; set; }
        
        /// <summary>
        /// Each amount names DecimalConverter in its own attribute, so this value is read and
        /// written through that converter instead of Json.NET's built-in decimal handling. A
        /// property added without the converter argument would fall back to the built-in handling
        /// for that key only.
        /// </summary>
        [JsonProperty("Approved_Commitment_Changes", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? ApprovedCommitmentChanges { get; set; }
        
        /// <summary>
        /// Approved estimate unit changes are kept apart from approved production unit changes on
        /// the next property. They are two independent keys, and neither is derived from the other.
        /// </summary>
        [JsonProperty("Approved_Est_Unit_Changes", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? ApprovedEstUnitChanges { get; set; }
        
        /// <summary>
        /// The abbreviated C# name mirrors the key and can be renamed freely, because the string in
        /// JsonProperty alone sets the wire name. Editing that string, however, stops the key from
        /// binding.
        /// </summary>
        [JsonProperty("Apprvd_Prodctn_Unit_Chgs", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? ApprvdProdctnUnitChgs { get; set; }
        
        /// <summary>
        /// This is the tightest limit in the class. With MaxLength(4), "ABCD" passes validation and
        /// "ABCDE" fails.
        /// </summary>
        [JsonProperty("Billing_Item_Memo", NullValueHandling = NullValueHandling.Ignore), MaxLength(4)]
        public string BillingItemMemo { get; set; }
        
        /// <summary>
        /// This key has no NullValueHandling because a bool cannot be null, so false is written
        /// like any other value. A JSON null for this key makes Json.NET throw a
        /// JsonSerializationException while deserializing instead of defaulting to false.
        /// </summary>
        [JsonProperty("Bought_Out")]
        public bool BoughtOut { get; set; }
        
        /// <summary>
        /// Scheduled value changes are held per state: CO request here, and potential CO and verbal
        /// okay further down. Each is a separate nullable field, and the class never folds them
        /// into OrigScheduledValue or RevisedScheduledValue.
        /// </summary>
        [JsonProperty("CO_Request_Schdld_Value_Chgs", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? CORequestSchdldValueChgs { get; set; }
        
        /// <summary>
        /// This total and the six category fields after it are independent values. Nothing checks
        /// that Equipment, Labor, Material, Other, Overhead and Sub add up to it. A total of 100
        /// with categories summing to 90 round-trips unchanged.
        /// </summary>
        [JsonProperty("Commitment_Invoiced", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? CommitmentInvoiced { get; set; }
        
        /// <summary>
        /// The category keys use a double underscore, as in Commitment_Invoiced__Equipment. A key
        /// string with a single underscore would not match the incoming key, and the property would
        /// stay null.
        /// </summary>
        [JsonProperty("Commitment_Invoiced__Equipment", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? CommitmentInvoicedEquipment { get; set; }
        
        [JsonProperty("Commitment_Invoiced__Labor", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? CommitmentInvoicedLabor { get; set; }
        
        [JsonProperty("Commitment_Invoiced__Material", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? CommitmentInvoicedMaterial { get; set; }
        
        [JsonProperty("Commitment_Invoiced__Other", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? CommitmentInvoicedOther { get; set; }
        
        [JsonProperty("Commitment_Invoiced__Overhead", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? CommitmentInvoicedOverhead { get; set; }
        
        [JsonProperty("Commitment_Invoiced__Sub", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? CommitmentInvoicedSub { get; set; }
        
        /// <summary>
        /// A null Contract is omitted on output. A non-null value is held to MaxLength(10) under
        /// validation, the same limit as Item and Job.
        /// </summary>
        [JsonProperty("Contract", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)]
        public string Contract { get; set; }
        
        /// <summary>
        /// This is the one 25-character limit in the class. A 26-character account string
        /// deserializes but fails validation.
        /// </summary>
        [JsonProperty("Cost_Account", NullValueHandling = NullValueHandling.Ignore), MaxLength(25)]
        public string CostAccount { get; set; }
        
        /// <summary>
        /// The cost at completion and the cost to complete on CostToComp are separate keys. Neither
        /// is computed from JTDCost or the estimates.
        /// </summary>
        [JsonProperty("Cost_At_Comp", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? CostAtComp { get; set; }
        
        /// <summary>
        /// The property cannot be named CostCode because a member may not share its enclosing
        /// type's name. Like Exempt_Status, Extra and Job, this key has no NullValueHandling, so a
        /// null follows the serializer's setting, which by default writes "Cost_Code": null instead
        /// of dropping the key.
        /// </summary>
        [JsonProperty("Cost_Code"), MaxLength(12)]
        public string CostCodeCostCode { get; set; }
        
        /// <summary>
        /// File links and notes share the largest limit, 15999 characters. A 16000-character value
        /// still deserializes and fails only under DataAnnotations validation.
        /// </summary>
        [JsonProperty("Cost_Code_File_Links", NullValueHandling = NullValueHandling.Ignore), MaxLength(15999)]
        public string CostCodeFileLinks { get; set; }
        
        [JsonProperty("Cost_Code_Notes", NullValueHandling = NullValueHandling.Ignore), MaxLength(15999)]
        public string CostCodeNotes { get; set; }
        
        [JsonProperty("Cost_To_Comp", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? CostToComp { get; set; }
        
        /// <summary>
        /// This six-character limit matches ProductionUnitDesc. A unit label of "HOURS" (5) passes
        /// and "HOURLY" (6) passes, but "HOURSX1" (7) fails validation.
        /// </summary>
        [JsonProperty("Cost_Unit_Description", NullValueHandling = NullValueHandling.Ignore), MaxLength(6)]
        public string CostUnitDescription { get; set; }
        
        /// <summary>
        /// The six custom totals are numbered keys with identical handling. Code that builds key
        /// names from a counter can use Custom_Total_{n}_Total for n from 1 to 6.
        /// </summary>
        [JsonProperty("Custom_Total_1_Total", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? CustomTotal1Total { get; set; }
        
        [JsonProperty("Custom_Total_2_Total", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? CustomTotal2Total { get; set; }
        
        [JsonProperty("Custom_Total_3_Total", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? CustomTotal3Total { get; set; }
        
        [JsonProperty("Custom_Total_4_Total", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? CustomTotal4Total { get; set; }
        
        [JsonProperty("Custom_Total_5_Total", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? CustomTotal5Total { get; set; }
        
        [JsonProperty("Custom_Total_6_Total", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? CustomTotal6Total { get; set; }
        
        /// <summary>
        /// This date is stored apart from the quantity in LastReportedPrdctnUnts. Either can be
        /// present while the other is null.
        /// </summary>
        [JsonProperty("Date_Last_Rptd_Prdctn_Uts", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DateLastRptdPrdctnUts { get; set; }
        
        /// <summary>
        /// This date is kept beside PercentComplete without any link. Setting PercentComplete does
        /// not update it, and each must be assigned by the caller.
        /// </summary>
        [JsonProperty("Date_Pct_Complete_Entered", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DatePctCompleteEntered { get; set; }
        
        /// <summary>
        /// The record stamp is split across this date and the TimeStamp TimeSpan. A full moment is
        /// DateStamp.Value.Date + TimeStamp.Value, and both must be checked for null first, because
        /// either can be missing on its own.
        /// </summary>
        [JsonProperty("Date_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DateStamp { get; set; }
        
        /// <summary>
        /// Descriptions longer than 30 characters are kept in memory and serialized in full. Only a
        /// validation pass rejects them.
        /// </summary>
        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore), MaxLength(30)]
        public string Description { get; set; }
        
        /// <summary>
        /// The estimated, actual and revised date pairs are six unrelated nullable fields. None of
        /// them is filled in from another.
        /// </summary>
        [JsonProperty("Estimated_Comp_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? EstimatedCompDate { get; set; }
        
        [JsonProperty("Estimated_Start_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? EstimatedStartDate { get; set; }
        
        /// <summary>
        /// Without NullValueHandling, a null status here is written out as null under default
        /// settings. Item, just below, is omitted instead.
        /// </summary>
        [JsonProperty("Exempt_Status"), MaxLength(20)]
        public string ExemptStatus { get; set; }
        
        [JsonProperty("Extra"), MaxLength(10)]
        public string Extra { get; set; }
        
        /// <summary>
        /// This is one of four bool members. Each is always present after deserialization, and a
        /// missing key reads as false, indistinguishable from an explicit false.
        /// </summary>
        [JsonProperty("Group_Cost_Code")]
        public bool GroupCostCode { get; set; }
        
        /// <summary>
        /// Item and Extra both allow ten characters but differ on nulls. A null Item is dropped
        /// from output, while a null Extra is written under default settings.
        /// </summary>
        [JsonProperty("Item", NullValueHandling = NullValueHandling.Ignore), MaxLength(10)]
        public string Item { get; set; }
        
        /// <summary>
        /// Job has no NullValueHandling either. An unset Job therefore appears as "Job": null in
        /// default output, which keeps the key visible even when empty.
        /// </summary>
        [JsonProperty("Job"), MaxLength(10)]
        public string Job { get; set; }
        
        /// <summary>
        /// The JTD, LM, LW, VELTEVEX, NM, QTD, WTD and YTD groups repeat the same measures per period
        /// prefix, but not every measure exists for every prefix. For example, QTD and YTD have no
        /// per-category cost keys, and LW has only cost, dollars paid and units. Check each key
        /// before assuming that a sibling exists.
        /// </summary>
        [JsonProperty("JTD_Aprvd_Estimate_Chgs", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDAprvdEstimateChgs { get; set; }
        
        [JsonProperty("JTD_Aprvd_Schd_Value_Chgs", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDAprvdSchdValueChgs { get; set; }
        
        [JsonProperty("JTD_Cost", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDCost { get; set; }
        
        [JsonProperty("JTD_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDDollarsPaid { get; set; }
        
        [JsonProperty("JTD_Equipment_Cost", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDEquipmentCost { get; set; }
        
        [JsonProperty("JTD_Equipment_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDEquipmentDollarsPaid { get; set; }
        
        [JsonProperty("JTD_Equipment_Units", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDEquipmentUnits { get; set; }
        
        [JsonProperty("JTD_Labor_Cost", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDLaborCost { get; set; }
        
        [JsonProperty("JTD_Labor_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDLaborDollarsPaid { get; set; }
        
        [JsonProperty("JTD_Labor_Units", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDLaborUnits { get; set; }
        
        /// <summary>
        /// The JTD keys do not share one spelling pattern. Material dollars paid is
        /// JTD_Mat_Dollars_Paid and subcontract dollars paid is JTD_Sub_Dollars_Paid, while the
        /// costs use JTD_Material_Cost and JTD_Subcontract_Cost, so key names cannot be built by
        /// swapping one word.
        /// </summary>
        [JsonProperty("JTD_Mat_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDMatDollarsPaid { get; set; }
        
        [JsonProperty("JTD_Material_Cost", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDMaterialCost { get; set; }
        
        [JsonProperty("JTD_Other_Cost", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDOtherCost { get; set; }
        
        [JsonProperty("JTD_Other_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDOtherDollarsPaid { get; set; }
        
        [JsonProperty("JTD_Overhead_Cost", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDOverheadCost { get; set; }
        
        [JsonProperty("JTD_Overhead_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDOverheadDollarsPaid { get; set; }
        
        [JsonProperty("JTD_Production_Units", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDProductionUnits { get; set; }
        
        /// <summary>
        /// Retainage held exists for the JTD, LM, VELTEVEX, NM, QTD and YTD prefixes, but not for
        /// LW or WTD.
        /// </summary>
        [JsonProperty("JTD_Retainage_Held", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDRetainageHeld { get; set; }
        
        [JsonProperty("JTD_Sub_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDSubDollarsPaid { get; set; }
        
        [JsonProperty("JTD_Subcontract_Cost", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDSubcontractCost { get; set; }
        
        [JsonProperty("JTD_Units", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDUnits { get; set; }
        
        [JsonProperty("JTD_Work_Billed", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? JTDWorkBilled { get; set; }
        
        /// <summary>
        /// Remaining labor hours are a single field with no per-period siblings, unlike the cost
        /// and unit groups around it.
        /// </summary>
        [JsonProperty("Lab_Hrs_To_Comp", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? LabHrsToComp { get; set; }
        
        /// <summary>
        /// This update date is not refreshed by any setter here. It changes only when the caller
        /// assigns it or a deserialized payload carries it.
        /// </summary>
        [JsonProperty("Last_Cost_Update", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? LastCostUpdate { get; set; }
        
        [JsonProperty("Last_Reported_Prdctn_Unts", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? LastReportedPrdctnUnts { get; set; }
        
        /// <summary>
        /// LM has sixteen keys. It has per-category costs and equipment and labor units, but none
        /// of the per-category dollars-paid keys that JTD has.
        /// </summary>
        [JsonProperty("LM_Aprvd_Estimate_Chgs", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? LMAprvdEstimateChgs { get; set; }
        
        [JsonProperty("LM_Aprvd_Schd_Value_Chgs", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? LMAprvdSchdValueChgs { get; set; }
        
        [JsonProperty("LM_Cost", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? LMCost { get; set; }
        
        [JsonProperty("LM_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? LMDollarsPaid { get; set; }
        
        [JsonProperty("LM_Equipment_Cost", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? LMEquipmentCost { get; set; }
        
        [JsonProperty("LM_Equipment_Units", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? LMEquipmentUnits { get; set; }
        
        [JsonProperty("LM_Labor_Cost", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? LMLaborCost { get; set; }
        
        [JsonProperty("LM_Labor_Units", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? LMLaborUnits { get; set; }
        
        [JsonProperty("LM_Material_Cost", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? LMMaterialCost { get; set; }
        
        [JsonProperty("LM_Other_Cost", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? LMOtherCost { get; set; }
        
        [JsonProperty("LM_Overhead_Cost", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? LMOverheadCost { get; set; }
        
        [JsonProperty("LM_Production_Units", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? LMProductionUnits { get; set; }
        
        [JsonProperty("LM_Retainage_Held", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? LMRetainageHeld { get; set; }
        
        [JsonProperty("LM_Subcontract_Cost", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? LMSubcontractCost { get; set; }
        
        [JsonProperty("LM_Units", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? LMUnits { get; set; }
        
        [JsonProperty("LM_Work_Billed", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? LMWorkBilled { get; set; }
        
        /// <summary>
        /// The LW group has four keys: LW_Cost, LW_Dollars_Paid, LW_Production_Units and LW_Units.
        /// No category, retainage, billing or approved-change key exists for it.
        /// </summary>
        [JsonProperty("LW_Cost", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? LWCost { get; set; }
        
        [JsonProperty("LW_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? LWDollarsPaid { get; set; }
        
        [JsonProperty("LW_Production_Units", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? LWProductionUnits { get; set; }
        
        [JsonProperty("LW_Units", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? LWUnits { get; set; }
        
        /// <summary>
        /// The miscellaneous amounts change key stem partway through. 1 to 4 are Msc_Cat_Amt_n,
        /// while 5 and 6 are Msc_CC_Amt_n, so a loop using one pattern would miss two of the six.
        /// </summary>
        [JsonProperty("Msc_Cat_Amt_1", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? MscCatAmt1 { get; set; }
        
        [JsonProperty("Msc_Cat_Amt_2", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? MscCatAmt2 { get; set; }
        
        [JsonProperty("Msc_Cat_Amt_3", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? MscCatAmt3 { get; set; }
        
        [JsonProperty("Msc_Cat_Amt_4", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? MscCatAmt4 { get; set; }
        
        [JsonProperty("Msc_CC_Amt_5", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? MscCCAmt5 { get; set; }
        
        [JsonProperty("Msc_CC_Amt_6", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? MscCCAmt6 { get; set; }
        
        /// <summary>
        /// VELTEVEX carries the same sixteen measures as LM and NM, in the same key shape with the
        /// VELTEVEX_ prefix. Code that maps one of those groups can reuse the suffix list for the
        /// other two.
        /// </summary>
        [JsonProperty("VELTEVEX_Aprvd_Estimate_Chgs", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXAprvdEstimateChgs { get; set; }
        
        [JsonProperty("VELTEVEX_Aprvd_Schd_Value_Chgs", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXAprvdSchdValueChgs { get; set; }
        
        [JsonProperty("VELTEVEX_Cost", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXCost { get; set; }
        
        [JsonProperty("VELTEVEX_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXDollarsPaid { get; set; }
        
        [JsonProperty("VELTEVEX_Equipment_Cost", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXEquipmentCost { get; set; }
        
        [JsonProperty("VELTEVEX_Equipment_Units", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXEquipmentUnits { get; set; }
        
        [JsonProperty("VELTEVEX_Labor_Cost", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXLaborCost { get; set; }
        
        [JsonProperty("VELTEVEX_Labor_Units", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXLaborUnits { get; set; }
        
        [JsonProperty("VELTEVEX_Material_Cost", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXMaterialCost { get; set; }
        
        [JsonProperty("VELTEVEX_Other_Cost", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXOtherCost { get; set; }
        
        [JsonProperty("VELTEVEX_Overhead_Cost", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXOverheadCost { get; set; }
        
        [JsonProperty("VELTEVEX_Production_Units", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXProductionUnits { get; set; }
        
        [JsonProperty("VELTEVEX_Retainage_Held", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXRetainageHeld { get; set; }
        
        [JsonProperty("VELTEVEX_Subcontract_Cost", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXSubcontractCost { get; set; }
        
        [JsonProperty("VELTEVEX_Units", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXUnits { get; set; }
        
        [JsonProperty("VELTEVEX_Work_Billed", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? VELTEVEXWorkBilled { get; set; }
        
        /// <summary>
        /// The NM group matches LM key for key. A change to one group's suffixes usually has a
        /// counterpart in the other two sixteen-key groups.
        /// </summary>
        [JsonProperty("NM_Aprvd_Estimate_Chgs", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? NMAprvdEstimateChgs { get; set; }
        
        [JsonProperty("NM_Aprvd_Schd_Value_Chgs", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? NMAprvdSchdValueChgs { get; set; }
        
        [JsonProperty("NM_Cost", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? NMCost { get; set; }
        
        [JsonProperty("NM_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? NMDollarsPaid { get; set; }
        
        [JsonProperty("NM_Equipment_Cost", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? NMEquipmentCost { get; set; }
        
        [JsonProperty("NM_Equipment_Units", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? NMEquipmentUnits { get; set; }
        
        [JsonProperty("NM_Labor_Cost", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? NMLaborCost { get; set; }
        
        [JsonProperty("NM_Labor_Units", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? NMLaborUnits { get; set; }
        
        [JsonProperty("NM_Material_Cost", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? NMMaterialCost { get; set; }
        
        [JsonProperty("NM_Other_Cost", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? NMOtherCost { get; set; }
        
        [JsonProperty("NM_Overhead_Cost", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? NMOverheadCost { get; set; }
        
        [JsonProperty("NM_Production_Units", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? NMProductionUnits { get; set; }
        
        [JsonProperty("NM_Retainage_Held", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? NMRetainageHeld { get; set; }
        
        [JsonProperty("NM_Subcontract_Cost", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? NMSubcontractCost { get; set; }
        
        [JsonProperty("NM_Units", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? NMUnits { get; set; }
        
        [JsonProperty("NM_Work_Billed", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? NMWorkBilled { get; set; }
        
        /// <summary>
        /// Operator and date stamps are plain data here. Nothing in the class sets them on change,
        /// so the caller decides when they are updated.
        /// </summary>
        [JsonProperty("Operator_Stamp", NullValueHandling = NullValueHandling.Ignore), MaxLength(20)]
        public string OperatorStamp { get; set; }
        
        /// <summary>
        /// Original and revised production unit estimates are separate keys, and the pending and
        /// approved production unit changes are held on their own. RevisedProdctnUnitsEst is not
        /// computed as original plus changes.
        /// </summary>
        [JsonProperty("Orig_Production_Units_Est", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? OrigProductionUnitsEst { get; set; }
        
        [JsonProperty("Orig_Scheduled_Value", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? OrigScheduledValue { get; set; }
        
        /// <summary>
        /// Commitment figures come as original, pending changes, approved changes and revised, each
        /// stored independently. A revised value of 120 with an original of 100 and approved
        /// changes of 10 is kept as given.
        /// </summary>
        [JsonProperty("Original_Commitment", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? OriginalCommitment { get; set; }
        
        [JsonProperty("Original_Estimate", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? OriginalEstimate { get; set; }
        
        [JsonProperty("Original_Estimate_Units", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? OriginalEstimateUnits { get; set; }
        
        [JsonProperty("Pending_Commitment_Changes", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? PendingCommitmentChanges { get; set; }
        
        [JsonProperty("Pending_Est_Unit_Changes", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? PendingEstUnitChanges { get; set; }
        
        [JsonProperty("Pending_Estimate_Changes", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? PendingEstimateChanges { get; set; }
        
        /// <summary>
        /// The class does not fix a scale for this value. Whether 50 or 0.5 means half depends on
        /// the data source, and the number is stored as DecimalConverter yields it.
        /// </summary>
        [JsonProperty("Percent_Complete", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? PercentComplete { get; set; }
        
        [JsonProperty("Pndng_Prodctn_Unit_Chgs", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? PndngProdctnUnitChgs { get; set; }
        
        [JsonProperty("Potential_CO_Schdld_Value_Chgs", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? PotentialCOSchdldValueChgs { get; set; }
        
        /// <summary>
        /// The previous percentage is not shifted from PercentComplete on assignment. Both are
        /// plain properties the caller manages.
        /// </summary>
        [JsonProperty("Previous_Percent_Complete", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? PreviousPercentComplete { get; set; }
        
        [JsonProperty("Production_Unit_Desc", NullValueHandling = NullValueHandling.Ignore), MaxLength(6)]
        public string ProductionUnitDesc { get; set; }
        
        /// <summary>
        /// QTD has eight keys: approved estimate changes, approved scheduled value changes, cost,
        /// dollars paid, production units, retainage held, units and work billed. The YTD group
        /// later has the same eight.
        /// </summary>
        [JsonProperty("QTD_Aprvd_Estimate_Chgs", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDAprvdEstimateChgs { get; set; }
        
        [JsonProperty("QTD_Aprvd_Schd_Value_Chgs", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDAprvdSchdValueChgs { get; set; }
        
        [JsonProperty("QTD_Cost", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDCost { get; set; }
        
        [JsonProperty("QTD_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDDollarsPaid { get; set; }
        
        [JsonProperty("QTD_Production_Units", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDProductionUnits { get; set; }
        
        [JsonProperty("QTD_Retainage_Held", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDRetainageHeld { get; set; }
        
        [JsonProperty("QTD_Units", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDUnits { get; set; }
        
        [JsonProperty("QTD_Work_Billed", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? QTDWorkBilled { get; set; }
        
        [JsonProperty("Revised_Commitment", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? RevisedCommitment { get; set; }
        
        /// <summary>
        /// The revised start and completion dates sit alongside the estimated and actual ones.
        /// Reading the latest schedule means choosing among three nullable pairs.
        /// </summary>
        [JsonProperty("Revised_Comp_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? RevisedCompDate { get; set; }
        
        [JsonProperty("Revised_Prodctn_Units_Est", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? RevisedProdctnUnitsEst { get; set; }
        
        [JsonProperty("Revised_Scheduled_Value", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? RevisedScheduledValue { get; set; }
        
        [JsonProperty("Revised_Start_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? RevisedStartDate { get; set; }
        
        /// <summary>
        /// On output the key is written exactly as "Send_Cost_to_Billings". On input Json.NET falls
        /// back to a case-insensitive match, so "Send_Cost_To_Billings" also binds here.
        /// </summary>
        [JsonProperty("Send_Cost_to_Billings")]
        public bool SendCosttoBillings { get; set; }
        
        /// <summary>
        /// Status is free text up to 20 characters. No set of allowed values is checked here.
        /// </summary>
        [JsonProperty("Status", NullValueHandling = NullValueHandling.Ignore), MaxLength(20)]
        public string Status { get; set; }
        
        [JsonProperty("Stored_Material", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? StoredMaterial { get; set; }
        
        /// <summary>
        /// Tax keys exist for eight prefixes, JTD, LM, LW, VELTEVEX, NM, QTD, WTD and YTD, with one
        /// cost key and one dollars-paid key each, sixteen in all.
        /// </summary>
        [JsonProperty("Tax_on_JTD_Cost", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonJTDCost { get; set; }
        
        [JsonProperty("Tax_on_JTD_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonJTDDollarsPaid { get; set; }
        
        [JsonProperty("Tax_on_LM_Cost", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonLMCost { get; set; }
        
        [JsonProperty("Tax_on_LM_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonLMDollarsPaid { get; set; }
        
        [JsonProperty("Tax_on_LW_Cost", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonLWCost { get; set; }
        
        [JsonProperty("Tax_on_LW_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonLWDollarsPaid { get; set; }
        
        [JsonProperty("Tax_on_VELTEVEX_Cost", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonVELTEVEXCost { get; set; }
        
        [JsonProperty("Tax_on_VELTEVEX_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonVELTEVEXDollarsPaid { get; set; }
        
        [JsonProperty("Tax_on_NM_Cost", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonNMCost { get; set; }
        
        [JsonProperty("Tax_on_NM_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonNMDollarsPaid { get; set; }
        
        [JsonProperty("Tax_on_QTD_Cost", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonQTDCost { get; set; }
        
        [JsonProperty("Tax_on_QTD_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonQTDDollarsPaid { get; set; }
        
        [JsonProperty("Tax_on_WTD_Cost", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonWTDCost { get; set; }
        
        /// <summary>
        /// WTD is the one prefix whose tax dollars-paid key is abbreviated, as
        /// Tax_on_WTD_Dollars_Pd. A key built from the Tax_on_{prefix}_Dollars_Paid pattern would
        /// not bind here.
        /// </summary>
        [JsonProperty("Tax_on_WTD_Dollars_Pd", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonWTDDollarsPd { get; set; }
        
        [JsonProperty("Tax_on_YTD_Cost", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonYTDCost { get; set; }
        
        [JsonProperty("Tax_on_YTD_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? TaxonYTDDollarsPaid { get; set; }
        
        /// <summary>
        /// This is the only TimeSpan in the class. Json.NET writes it in TimeSpan's standard string
        /// form, such as "14:30:00", and parses the same form back.
        /// </summary>
        [JsonProperty("Time_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public TimeSpan? TimeStamp { get; set; }
        
        /// <summary>
        /// Each cost category has its own commitment and estimate totals. Only equipment and labor
        /// add a units estimate. The spellings vary, as in Total_Overhead_Est,
        /// Total_Subcontract_Est and Total_Sub_Commitment, so each key must be matched literally.
        /// </summary>
        [JsonProperty("Total_Equipment_Commitment", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalEquipmentCommitment { get; set; }
        
        [JsonProperty("Total_Equipment_Estimate", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalEquipmentEstimate { get; set; }
        
        [JsonProperty("Total_Equipment_Units_Est", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalEquipmentUnitsEst { get; set; }
        
        /// <summary>
        /// TotalEstimate is not checked against the category estimates. A total of 500 beside
        /// category estimates summing to 450 round-trips unchanged.
        /// </summary>
        [JsonProperty("Total_Estimate", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalEstimate { get; set; }
        
        [JsonProperty("Total_Estimate_Units", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalEstimateUnits { get; set; }
        
        [JsonProperty("Total_Labor_Commitment", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalLaborCommitment { get; set; }
        
        [JsonProperty("Total_Labor_Estimate", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalLaborEstimate { get; set; }
        
        [JsonProperty("Total_Labor_Units_Est", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalLaborUnitsEst { get; set; }
        
        [JsonProperty("Total_Material_Commitment", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalMaterialCommitment { get; set; }
        
        [JsonProperty("Total_Material_Estimate", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalMaterialEstimate { get; set; }
        
        [JsonProperty("Total_Other_Commitment", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalOtherCommitment { get; set; }
        
        [JsonProperty("Total_Other_Estimate", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalOtherEstimate { get; set; }
        
        [JsonProperty("Total_Overhead_Commitment", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalOverheadCommitment { get; set; }
        
        [JsonProperty("Total_Overhead_Est", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalOverheadEst { get; set; }
        
        [JsonProperty("Total_Sub_Commitment", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalSubCommitment { get; set; }
        
        [JsonProperty("Total_Subcontract_Est", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? TotalSubcontractEst { get; set; }
        
        /// <summary>
        /// This flag, like the other bools, is written even when false. A consumer that treats a
        /// present key as meaningful will always see it.
        /// </summary>
        [JsonProperty("Use_Empl_Work_StateLocal")]
        public bool UseEmplWorkStateLocal { get; set; }
        
        /// <summary>
        /// Verbal-okay changes are the third scheduled-value change state, after the CO request and
        /// potential CO keys. They are held separately and never folded into RevisedScheduledValue.
        /// </summary>
        [JsonProperty("Verbal_Okay_Schdld_Value_Chgs", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? VerbalOkaySchdldValueChgs { get; set; }
        
        /// <summary>
        /// WTD has eight keys: cost, dollars paid, equipment cost and units, labor cost and units,
        /// production units and units. It has no retainage, work billed or approved-change keys.
        /// </summary>
        [JsonProperty("WTD_Cost", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? WTDCost { get; set; }
        
        [JsonProperty("WTD_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? WTDDollarsPaid { get; set; }
        
        [JsonProperty("WTD_Equipment_Cost", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? WTDEquipmentCost { get; set; }
        
        [JsonProperty("WTD_Equipment_Units", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? WTDEquipmentUnits { get; set; }
        
        [JsonProperty("WTD_Labor_Cost", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? WTDLaborCost { get; set; }
        
        [JsonProperty("WTD_Labor_Units", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? WTDLaborUnits { get; set; }
        
        [JsonProperty("WTD_Production_Units", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? WTDProductionUnits { get; set; }
        
        [JsonProperty("WTD_Units", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? WTDUnits { get; set; }
        
        /// <summary>
        /// The YTD group matches QTD's eight measures exactly, with the YTD_ prefix.
        /// </summary>
        [JsonProperty("YTD_Aprvd_Estimate_Chgs", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDAprvdEstimateChgs { get; set; }
        
        [JsonProperty("YTD_Aprvd_Schd_Value_Chgs", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDAprvdSchdValueChgs { get; set; }
        
        [JsonProperty("YTD_Cost", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDCost { get; set; }
        
        [JsonProperty("YTD_Dollars_Paid", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDDollarsPaid { get; set; }
        
        [JsonProperty("YTD_Production_Units", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDProductionUnits { get; set; }
        
        [JsonProperty("YTD_Retainage_Held", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDRetainageHeld { get; set; }
        
        [JsonProperty("YTD_Units", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDUnits { get; set; }
        
        /// <summary>
        /// This is the last key. YTD has no per-category cost or unit fields, so category detail
        /// for the year is unavailable from this object.
        /// </summary>
        [JsonProperty("YTD_Work_Billed", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal? YTDWorkBilled { get; set; }
    }
}
