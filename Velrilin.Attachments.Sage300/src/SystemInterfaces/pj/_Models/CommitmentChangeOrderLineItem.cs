using PriviNia.Core.ServiceConfigSchema.Attributes;
using Newtonsoft.Json;
using System;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pj._Models;

/// <summary>
/// One detail line of a commitment change order. CommitmentCoIndex links it to its parent header
/// row. The bool flags (CCOD_Misc, User_Pre_Tax_Amount, User_Amount) are non-nullable, so they are
/// always written as true or false. Most other fields are written as explicit nulls when empty.
/// Amounts, units and costs stay strings, so the product of Units and Unit_Cost is never recomputed
/// here; Amount is passed on as read.
/// </summary>
public class CommitmentChangeOrderLineItem
{
    /// <summary>
    /// Unique key.
    /// </summary>
    [JsonProperty("Commitment_CO_Detail_Index"), MaxLength(15)]
    public string CommitmentCoDetailIndex { get; set; }

    /// <summary>
    /// Unique key of parent CO record.
    /// </summary>
    [JsonProperty("Commitment_CO_Index"), MaxLength(15)]
    public string CommitmentCoIndex { get; set; }

    /// <summary>
    /// A description of this entry.
    /// </summary>
    [JsonProperty("Description", NullValueHandling = NullValueHandling.Include), MaxLength(1000)]
    public string Description { get; set; }

    /// <summary>
    /// A value used to compute the amount displayed in the item record in combination with the value in the unit cost.
    /// </summary>
    [JsonProperty("Units", NullValueHandling = NullValueHandling.Include), MaxLength(15)]
    public string Units { get; set; }

    /// <summary>
    /// A value used to compute the amount displayed in the item record in combination with the value in the units.
    /// </summary>
    [JsonProperty("Unit_Cost", NullValueHandling = NullValueHandling.Include), MaxLength(15)]
    public string UnitCost { get; set; }

    /// <summary>
    /// Units of measure qualifying the data in units.
    /// </summary>
    [JsonProperty("Unit_Description", NullValueHandling = NullValueHandling.Include), MaxLength(6)]
    public string UnitDescription { get; set; }

    /// <summary>
    /// User-defined code that identifies the tax group to which this item belongs.
    /// </summary>
    [JsonProperty("Tax_Group", NullValueHandling = NullValueHandling.Include), MaxLength(6)]
    public string TaxGroup { get; set; }

    /// <summary>
    /// Amount before tax.
    /// </summary>
    [JsonProperty("Pre_Tax_Amount", NullValueHandling = NullValueHandling.Include), MaxLength(15)]
    public string PreTaxAmount { get; set; }

    /// <summary>
    /// Tax amount.
    /// </summary>
    [JsonProperty("Tax", NullValueHandling = NullValueHandling.Include), MaxLength(15)]
    public string Tax { get; set; }

    /// <summary>
    /// Amount of the line item.
    /// </summary>
    [JsonProperty("Amount", NullValueHandling = NullValueHandling.Include), MaxLength(15)]
    public string Amount { get; set; }

    /// <summary>
    /// Unique key of parent job record.
    /// </summary>
    [JsonProperty("Job_Index", NullValueHandling = NullValueHandling.Include), MaxLength(15)]
    public string JobIndex { get; set; }

    /// <summary>
    /// User-defined code that uniquely identifies the job.
    /// </summary>
    [JsonProperty("Job", NullValueHandling = NullValueHandling.Include), MaxLength(10)]
    public string Job { get; set; }

    /// <summary>
    /// User-defined code that identifies the extra at this cost code.
    /// </summary>
    [JsonProperty("Extra", NullValueHandling = NullValueHandling.Include), MaxLength(10)]
    public string Extra { get; set; }

    /// <summary>
    /// User-defined code that identifies the cost code associated with this entry.
    /// </summary>
    [JsonProperty("Cost_Code", NullValueHandling = NullValueHandling.Include), MaxLength(12)]
    public string CostCode { get; set; }

    /// <summary>
    /// User-defined code that identifies the cost category associated with this entry.
    /// </summary>
    [JsonProperty("Category", NullValueHandling = NullValueHandling.Include), MaxLength(3)]
    public string Category { get; set; }

    /// <summary>
    /// A user-supplied reference for this entry.
    /// </summary>
    [JsonProperty("Reference_No", NullValueHandling = NullValueHandling.Include), MaxLength(12)]
    public string ReferenceNo { get; set; }

    /// <summary>
    /// The user-supplied price date.
    /// </summary>
    [JsonProperty("Price_Date", NullValueHandling = NullValueHandling.Include)]
    public DateTime? PriceDate { get; set; }

    /// <summary>
    /// Contractual, planning, pending.
    /// </summary>
    [JsonProperty("Source_Type", NullValueHandling = NullValueHandling.Include), MaxLength(20)]
    public string SourceType { get; set; }

    /// <summary>
    /// User-defined code or number that identifies the source.
    /// </summary>
    [JsonProperty("Source_Number", NullValueHandling = NullValueHandling.Include), MaxLength(12)]
    public string SourceNumber { get; set; }

    /// <summary>
    /// Specifies the reason for this change order detail.
    /// </summary>
    [JsonProperty("Reason", NullValueHandling = NullValueHandling.Include), MaxLength(20)]
    public string Reason { get; set; }

    /// <summary>
    /// lflag
    /// </summary>
    [JsonProperty("CCOD_Misc")]
    public bool CCodMisc { get; set; }

    /// <summary>
    /// Value for misc text.
    /// </summary>
    [JsonProperty("CCOD_Misc_Text", NullValueHandling = NullValueHandling.Include), MaxLength(250)]
    public string CCodMiscText { get; set; }

    /// <summary>
    /// Value for misc date.
    /// </summary>
    [JsonProperty("CCOD_Misc_Date", NullValueHandling = NullValueHandling.Include)]
    public DateTime? CCodMiscDate { get; set; }

    /// <summary>
    /// Value for misc list.
    /// </summary>
    [JsonProperty("CCOD_Misc_List", NullValueHandling = NullValueHandling.Include), MaxLength(20)]
    public string CCodMiscList { get; set; }

    /// <summary>
    /// Value for misc amount.
    /// </summary>
    [JsonProperty("CCOD_M_Amount", NullValueHandling = NullValueHandling.Include), MaxLength(15)]
    public string CCodMAmount { get; set; }

    /// <summary>
    /// Unique key of parent commitment item record.
    /// </summary>
    [JsonProperty("Commitment_Item_Index", NullValueHandling = NullValueHandling.Include), MaxLength(15)]
    public string CommitmentItemIndex { get; set; }

    /// <summary>
    /// User-defined code that uniquely identifies the commitment.
    /// </summary>
    [JsonProperty("Commitment", NullValueHandling = NullValueHandling.Include), MaxLength(12)]
    public string Commitment { get; set; }

    /// <summary>
    /// User-defined code that uniquely identifies the commitment item.
    /// </summary>
    [JsonProperty("Commitment_Item", NullValueHandling = NullValueHandling.Include), MaxLength(5)]
    public string CommitmentItem { get; set; }

    /// <summary>
    /// Unique key of parent CO record.
    /// </summary>
    [JsonProperty("Change_Order_Index", NullValueHandling = NullValueHandling.Include), MaxLength(15)]
    public string ChangeOrderIndex { get; set; }

    /// <summary>
    /// Unique key of parent change request.
    /// </summary>
    [JsonProperty("Change_Request_Index", NullValueHandling = NullValueHandling.Include), MaxLength(15)]
    public string ChangeRequestIndex { get; set; }

    /// <summary>
    /// Unique key of parent change request detail.
    /// </summary>
    [JsonProperty("Change_Request_Detail_Index", NullValueHandling = NullValueHandling.Include), MaxLength(15)]
    public string ChangeRequestDetailIndex { get; set; }

    /// <summary>
    /// Tax group used.
    /// </summary>
    [JsonProperty("Last_Used_NonCosted_Tax", NullValueHandling = NullValueHandling.Include), MaxLength(15)]
    public string LastUsedNonCostedTax { get; set; }

    /// <summary>
    /// Last amount manually modified by user.
    /// </summary>
    [JsonProperty("User_Pre_Tax_Amount")]
    public bool UserPreTaxAmount { get; set; }

    /// <summary>
    /// Last amount manually modified by user.
    /// </summary>
    [JsonProperty("User_Amount")]
    public bool UserAmount { get; set; }

    /// <summary>
    /// Specifies the operator initials that last modified this detail.
    /// </summary>
    [JsonProperty("Operator_Stamp", NullValueHandling = NullValueHandling.Include), MaxLength(20)]
    public string OperatorStamp { get; set; }

    /// <summary>
    /// Specifies the last modified date of this detail.
    /// </summary>
    [JsonProperty("Date_Stamp", NullValueHandling = NullValueHandling.Include)]
    public DateTime? DateStamp { get; set; }

    /// <summary>
    /// Specifies the last modified time of this detail.
    /// </summary>
    [JsonProperty("Time_Stamp", NullValueHandling = NullValueHandling.Include), MaxLength(8)]
    public TimeSpan? TimeStamp { get; set; }

    /// <summary>
    /// Row ID
    /// </summary>
    [JsonProperty("Row_ID", NullValueHandling = NullValueHandling.Include), MaxLength(36)]
    public string RowID { get; set; }

    /// <summary>
    /// row timestamp
    /// </summary>
    [JsonProperty("Row_Version", NullValueHandling = NullValueHandling.Include), MaxLength(20)]
    public string RowVersion { get; set; }
}
