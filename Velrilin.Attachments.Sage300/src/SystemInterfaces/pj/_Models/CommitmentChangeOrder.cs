using PriviNia.Core.ServiceConfigSchema.Attributes;
using Newtonsoft.Json;
using System;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pj._Models;

/// <summary>
/// One commitment change order header row as sent to the cache. The JsonProperty strings fix the
/// uploaded field names, so renaming a C# property leaves the output unchanged, but editing a
/// string changes the wire format. Fields marked NullValueHandling.Include are written as explicit
/// nulls instead of being left out. CommitmentCoIndex has no such setting and follows the
/// serializer's default. Amounts such as Total are kept as strings, so no numeric parsing, culture
/// formatting or rounding happens here and the text passes through as read. MaxLength declares the
/// column width, for example 15 characters for amounts and 4000 for Scope.
/// </summary>
public class CommitmentChangeOrder
{
    /// <summary>
    /// Unique key.
    /// </summary>
    [JsonProperty("Commitment_CO_Index"), MaxLength(15)]
    public string CommitmentCoIndex { get; set; }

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
    /// Unique key of parent commitment record.
    /// </summary>
    [JsonProperty("Commitment_Index", NullValueHandling = NullValueHandling.Include), MaxLength(15)]
    public string CommitmentIndex { get; set; }

    /// <summary>
    /// User-defined code that uniquely identifies the commitment.
    /// </summary>
    [JsonProperty("Commitment", NullValueHandling = NullValueHandling.Include), MaxLength(12)]
    public string Commitment { get; set; }

    /// <summary>
    /// User-defined code that defines the vendor associated with this entry.
    /// </summary>
    [JsonProperty("Vendor", NullValueHandling = NullValueHandling.Include), MaxLength(10)]
    public string Vendor { get; set; }

    /// <summary>
    /// A description of this entry.
    /// </summary>
    [JsonProperty("Description", NullValueHandling = NullValueHandling.Include), MaxLength(100)]
    public string Description { get; set; }

    /// <summary>
    /// A reference number for this entry.
    /// </summary>
    [JsonProperty("Number", NullValueHandling = NullValueHandling.Include), MaxLength(12)]
    public string Number { get; set; }

    /// <summary>
    /// The number sort key.
    /// </summary>
    [JsonProperty("Number_Sort_Key", NullValueHandling = NullValueHandling.Include), MaxLength(38)]
    public string NumberSortKey { get; set; }

    /// <summary>
    /// Date of inception of this change order.
    /// </summary>
    [JsonProperty("Date", NullValueHandling = NullValueHandling.Include)]
    public DateTime? Date { get; set; }

    /// <summary>
    /// Schedule impact of this change order.
    /// </summary>
    [JsonProperty("Schedule_Impact", NullValueHandling = NullValueHandling.Include), MaxLength(20)]
    public string ScheduleImpact { get; set; }

    /// <summary>
    /// Adjusted completion date.
    /// </summary>
    [JsonProperty("Revised_Completion_Date", NullValueHandling = NullValueHandling.Include)]
    public DateTime? RevisedCompletionDate { get; set; }

    /// <summary>
    /// Scope of services affected by this change order.
    /// </summary>
    [JsonProperty("Scope", NullValueHandling = NullValueHandling.Include), MaxLength(4000)]
    public string Scope { get; set; }

    /// <summary>
    /// Date that the vendor signed this change order.
    /// </summary>
    [JsonProperty("Signed_Date", NullValueHandling = NullValueHandling.Include)]
    public DateTime? SignedDate { get; set; }

    /// <summary>
    /// Identifies miscellaneous change order reason text.
    /// </summary>
    [JsonProperty("CCO_Misc_Text", NullValueHandling = NullValueHandling.Include), MaxLength(12)]
    public string CCoMiscText { get; set; }

    /// <summary>
    /// The status of this change order.
    /// </summary>
    [JsonProperty("Status", NullValueHandling = NullValueHandling.Include), MaxLength(20)]
    public string Status { get; set; }

    /// <summary>
    /// This flag is a non-nullable bool and has no NullValueHandling setting. A missing value is
    /// sent as false, never null, so consumers cannot tell "unset" from "no". Revise_Commitment
    /// behaves the same way.
    /// </summary>
    [JsonProperty("Release_to_Accounting")]
    public bool ReleaseToAccounting { get; set; }

    /// <summary>
    /// If set to a value of yes or no, the program will ignore your values of Revised Commitment Date and Revised Commitment Time.
    /// </summary>
    [JsonProperty("Revise_Commitment")]
    public bool ReviseCommitment { get; set; }

    /// <summary>
    /// Total amount associated with this change order.
    /// </summary>
    [JsonProperty("Total", NullValueHandling = NullValueHandling.Include), MaxLength(15)]
    public string Total { get; set; }

    /// <summary>
    /// Completion date associated with active commitment.
    /// </summary>
    [JsonProperty("Revised_Commitment_Date", NullValueHandling = NullValueHandling.Include)]
    public DateTime? RevisedCommitmentDate { get; set; }

    /// <summary>
    /// Time the commitment is completed.
    /// </summary>
    [JsonProperty("Revised_Commitment_Time", NullValueHandling = NullValueHandling.Include), MaxLength(8)]
    public TimeSpan? RevisedCommitmentTime { get; set; }

    /// <summary>
    /// This is an amount held as text, like the other amounts. A null value is written out
    /// explicitly as null instead of being dropped.
    /// </summary>
    [JsonProperty("Not_Issued_Amount", NullValueHandling = NullValueHandling.Include), MaxLength(15)]
    public string NotIssuedAmount { get; set; }

    /// <summary>
    /// The amount requiring approval when you set a "Pending" status. You can post all adjustments with a pending status
    /// </summary>
    [JsonProperty("Pending_Amount", NullValueHandling = NullValueHandling.Include), MaxLength(15)]
    public string PendingAmount { get; set; }

    /// <summary>
    /// During modification of a change order, you update the amount. The program adjusts the approved amount with the difference of the amount of the existing change order and the amount of this change order.
    /// </summary>
    [JsonProperty("Approved_Amount", NullValueHandling = NullValueHandling.Include), MaxLength(15)]
    public string ApprovedAmount { get; set; }

    /// <summary>
    /// Stores the last approved status of this change order.
    /// </summary>
    [JsonProperty("Prev_Approved_Status", NullValueHandling = NullValueHandling.Include), MaxLength(20)]
    public string PrevApprovedStatus { get; set; }

    /// <summary>
    /// Your current status.
    /// </summary>
    [JsonProperty("Actual_Status", NullValueHandling = NullValueHandling.Include), MaxLength(20)]
    public string ActualStatus { get; set; }

    /// <summary>
    /// Specify the operator initial that last modified this CO.
    /// </summary>
    [JsonProperty("Operator_Stamp", NullValueHandling = NullValueHandling.Include), MaxLength(20)]
    public string OperatorStamp { get; set; }

    /// <summary>
    /// Specify the date of last modification of this CO.
    /// </summary>
    [JsonProperty("Date_Stamp", NullValueHandling = NullValueHandling.Include)]
    public DateTime? DateStamp { get; set; }

    /// <summary>
    /// Specify the time of last modification of this CO.
    /// </summary>
    [JsonProperty("Time_Stamp", NullValueHandling = NullValueHandling.Include), MaxLength(8)]
    public TimeSpan? TimeStamp { get; set; }

    /// <summary>
    /// row id
    /// </summary>
    [JsonProperty("Row_ID", NullValueHandling = NullValueHandling.Include), MaxLength(36)]
    public string RowId { get; set; }

    /// <summary>
    /// row timestamp
    /// </summary>
    [JsonProperty("Row_Version", NullValueHandling = NullValueHandling.Include), MaxLength(20)]
    public string RowVersion { get; set; }

    /// <summary>
    /// Notes
    /// </summary>
    [JsonProperty("Commitment_Co_Notes", NullValueHandling = NullValueHandling.Include), MaxLength(15999)]
    public string CommitmentCoNotes { get; set; }

    /// <summary>
    /// Attachments
    /// </summary>
    [JsonProperty("Commitment_Co_File_Links", NullValueHandling = NullValueHandling.Include), MaxLength(15999)]
    public string CommitmentCoFileLinks { get; set; }
}
