/*
 * Holds one commitment line item as a flat Newtonsoft.Json record whose properties map to
 * underscore-separated keys. Quantities, amounts, percentages and index values are all strings. No
 * member carries a MaxLength limit, so lengths are unchecked even under DataAnnotations
 * validation. Null strings and dates are dropped from the output, while Commitment, Item_Number,
 * Sent_to_WIP and the non-nullable Time_Stamp are always present with default serializer settings.
 */
using System;
using Newtonsoft.Json;

namespace Velrilin.SystemInterface.Sage300.jc.v1.commitments
{
    /// <summary>
    /// A fresh instance serializes with Item_Number 0, Sent_to_WIP false, Time_Stamp "00:00:00" and
    /// Commitment null, because value types can never be null and so are never skipped.
    /// </summary>
    public class CommitmentLineItem
    {
        /// <summary>
        /// Unlike the descriptive fields below, this key is emitted even when unset, so a partly
        /// filled object still carries it.
        /// </summary>
        [JsonProperty("Commitment")]
        public string Commitment { get; set; }

        /// <summary>
        /// This is an int, so an unset item number is sent as 0. By contrast, the nullable
        /// Commitment_Line_Item on the invoice distribution is dropped when unset.
        /// </summary>
        [JsonProperty("Item_Number")]
        public int ItemNumber { get; set; }

        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        public string Description { get; set; }

        /// <summary>
        /// Kept as text, so a value such as 10.00 passes through unchanged, and any percentage
        /// arithmetic must parse it first.
        /// </summary>
        [JsonProperty("Retainage_Percent", NullValueHandling = NullValueHandling.Ignore)]
        public string RetainagePercent { get; set; }

        [JsonProperty("Delivery_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DeliveryDate { get; set; }

        [JsonProperty("Scope_of_Work", NullValueHandling = NullValueHandling.Ignore)]
        public string ScopeOfWork { get; set; }

        [JsonProperty("Job", NullValueHandling = NullValueHandling.Ignore)]
        public string Job { get; set; }

        [JsonProperty("Extra", NullValueHandling = NullValueHandling.Ignore)]
        public string Extra { get; set; }

        [JsonProperty("Cost_Code", NullValueHandling = NullValueHandling.Ignore)]
        public string CostCode { get; set; }

        [JsonProperty("Category", NullValueHandling = NullValueHandling.Ignore)]
        public string Category { get; set; }

        [JsonProperty("Tax_Group", NullValueHandling = NullValueHandling.Ignore)]
        public string TaxGroup { get; set; }

        [JsonProperty("Tax", NullValueHandling = NullValueHandling.Ignore)]
        public string Tax { get; set; }

        [JsonProperty("Units", NullValueHandling = NullValueHandling.Ignore)]
        public string Units { get; set; }

        [JsonProperty("Unit_Cost", NullValueHandling = NullValueHandling.Ignore)]
        public string UnitCost { get; set; }

        [JsonProperty("Unit_Description", NullValueHandling = NullValueHandling.Ignore)]
        public string UnitDescription { get; set; }

        [JsonProperty("Amount", NullValueHandling = NullValueHandling.Ignore)]
        public string Amount { get; set; }

        [JsonProperty("Commitment_CO", NullValueHandling = NullValueHandling.Ignore)]
        public string CommitmentCo { get; set; }

        /// <summary>
        /// Approved and pending Commitment_CO figures arrive as separate amount, tax and unit
        /// strings, and no total with Amount is derived here.
        /// </summary>
        [JsonProperty("Approved_Commitment_CO_Amount", NullValueHandling = NullValueHandling.Ignore)]
        public string ApprovedCommitmentCoAmount { get; set; }

        [JsonProperty("Approved_Commitment_CO_Tax_Amount", NullValueHandling = NullValueHandling.Ignore)]
        public string ApprovedCommitmentCoTaxAmount { get; set; }

        [JsonProperty("Approved_Commitment_CO_Units", NullValueHandling = NullValueHandling.Ignore)]
        public string ApprovedCommitmentCoUnits { get; set; }

        [JsonProperty("Pending_Commitment_CO_Amount", NullValueHandling = NullValueHandling.Ignore)]
        public string PendingCommitmentCoAmount { get; set; }

        [JsonProperty("Pending_Commitment_CO_Tax_Amount", NullValueHandling = NullValueHandling.Ignore)]
        public string PendingCommitmentCoTaxAmount { get; set; }

        [JsonProperty("Pending_Commitment_CO_Units", NullValueHandling = NullValueHandling.Ignore)]
        public string PendingCommitmentCoUnits { get; set; }

        [JsonProperty("Amount_Invoiced", NullValueHandling = NullValueHandling.Ignore)]
        public string AmountInvoiced { get; set; }

        [JsonProperty("Units_Invoiced", NullValueHandling = NullValueHandling.Ignore)]
        public string UnitsInvoiced { get; set; }

        [JsonProperty("Amount_Being_Retained", NullValueHandling = NullValueHandling.Ignore)]
        public string AmountBeingRetained { get; set; }

        [JsonProperty("Amount_Paid", NullValueHandling = NullValueHandling.Ignore)]
        public string AmountPaid { get; set; }

        /// <summary>
        /// The cancelled counterparts use abbreviated keys such as Apprvd, Pndng and Unts, which
        /// must be spelled exactly as given for the mapping to match.
        /// </summary>
        [JsonProperty("Apprvd_Commitment_CO_Amt_Cancelled", NullValueHandling = NullValueHandling.Ignore)]
        public string ApprvdCommitmentCoAmtCancelled { get; set; }

        [JsonProperty("Apprvd_Commitment_CO_Unts_Cancelled", NullValueHandling = NullValueHandling.Ignore)]
        public string ApprvdCommitmentCoUntsCancelled { get; set; }

        [JsonProperty("Pndng_Commitment_CO_Amt_Cancelled", NullValueHandling = NullValueHandling.Ignore)]
        public string PndngCommitmentCoAmtCancelled { get; set; }

        [JsonProperty("Pndng_Commitment_CO_Units_Cancelled", NullValueHandling = NullValueHandling.Ignore)]
        public string PndngCommitmentCoUnitsCancelled { get; set; }

        [JsonProperty("Contract_Amount_Cancelled", NullValueHandling = NullValueHandling.Ignore)]
        public string ContractAmountCancelled { get; set; }

        [JsonProperty("Contract_Units_Cancelled", NullValueHandling = NullValueHandling.Ignore)]
        public string ContractUnitsCancelled { get; set; }

        /// <summary>
        /// This is a non-nullable bool without null skipping, so it is always written and is false
        /// when never set.
        /// </summary>
        [JsonProperty("Sent_to_WIP")]
        public bool SentToWip { get; set; }

        [JsonProperty("CI_Doc_Index", NullValueHandling = NullValueHandling.Ignore)]
        public string CiDocIndex { get; set; }

        [JsonProperty("Commitment_CO_Index", NullValueHandling = NullValueHandling.Ignore)]
        public string CommitmentCoIndex { get; set; }

        [JsonProperty("CCOD_Index", NullValueHandling = NullValueHandling.Ignore)]
        public string CcodIndex { get; set; }

        [JsonProperty("Operator_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public string OperatorStamp { get; set; }

        [JsonProperty("Date_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DateStamp { get; set; }

        /// <summary>
        /// TimeStamp cannot be null, so NullValueHandling.Ignore never drops it on output, and an
        /// unset stamp is written as "00:00:00". On input, a JSON null is skipped and the current
        /// value is kept, instead of the conversion to TimeSpan failing.
        /// </summary>
        [JsonProperty("Time_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public TimeSpan TimeStamp { get; set; }

        [JsonProperty("Commitment_Item_Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string CommitmentItemNotes { get; set; }

        [JsonProperty("Commitment_Item_File_Lnks", NullValueHandling = NullValueHandling.Ignore)]
        public string CommitmentItemFileLnks { get; set; }
    }
}
