using PriviNia.Core.SchemaTools;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

 namespace Velrilin.Attachments.Vista.CacheWriter.Models.SL
 {
    /// <summary>
    /// One subcontract change order batch entry, keyed by company, month, batch and subcontract,
    /// with its detail lines in Items. BatchId is unique only within Co and Mth, so all three are
    /// needed to name a batch. A batch from another month can share the same BatchId. Unlike the
    /// subcontract model, Items has no NullValueHandling setting, so a null list is written as a
    /// JSON null rather than left out. An empty list is written as an empty array. Items is a List
    /// rather than an array, so lines can be added while rows are grouped under their header.
    /// </summary>
    public class ChangeOrderBatchEntry
    {
        /// <summary>
        /// SL Co (Company number)
        /// </summary>
        [JsonProperty("Co")]
        public int Co { get; set; }

        /// <summary>
        /// Month
        /// </summary>
        [JsonProperty("Mth")]
        public DateTime Mth { get; set; }

        /// <summary>
        /// Batch Id number, unique within company number and month
        /// </summary>
        [JsonProperty("BatchId")]
        public int BatchId { get; set; }

        /// <summary>
        /// Subcontract
        /// </summary>
        [MaxLength(30), JsonProperty("SL")]
        public string SL { get; set; }

        /// <summary>
        /// Change Order number
        /// </summary>
        [JsonProperty("SLChangeOrder")]
        public int SLChangeOrder { get; set; }

        /// <summary>
        /// Batch Detail Items
        /// </summary>
        [JsonProperty("Items")]
        public List<ChangeOrderBatchEntryItem> Items { get; set; }

        /// <summary>
        /// One detail line of a change order batch, without the header keys it shares with the
        /// other lines. The header keys are held once on the parent, so an item cannot be matched
        /// to its subcontract or batch when read on its own. BatchSeq orders the lines within a
        /// batch. BatchTransType is one character and selects how SLTrans and the Old fields are
        /// read: they describe the prior state of the line and are only expected for a change or a
        /// delete, so on an add they stay null and are left out of the JSON. The Change fields hold
        /// deltas, not totals. For example, ChangeCurUnits of 5 on a line whose current units are
        /// 20 gives 25 afterwards. Nullable decimals use the same DecimalConverter as the other
        /// amounts, and a null one is left out of the JSON rather than written as zero. KeyID is a
        /// long here, while the subcontract models use an int KeyID.
        /// </summary>
        public class ChangeOrderBatchEntryItem
        {
            /// <summary>
            /// Sequence number for the batch record
            /// </summary>
            [JsonProperty("BatchSeq")]
            public int BatchSeq { get; set; }

            /// <summary>
            /// A=Add, C=Change, D=Delete
            /// </summary>
            [MaxLength(1), JsonProperty("BatchTransType")]
            public string BatchTransType { get; set; }

            /// <summary>
            /// SL sequence number to update when changing or deleting
            /// </summary>
            [JsonProperty("SLTrans", NullValueHandling = NullValueHandling.Ignore)]
            public int? SLTrans { get; set; }

            /// <summary>
            /// Item number
            /// </summary>
            [JsonProperty("SLItem")]
            public int SLItem { get; set; }

            /// <summary>
            /// Approved Change Order
            /// </summary>
            [MaxLength(10), JsonProperty("AppChangeOrder", NullValueHandling = NullValueHandling.Ignore)]
            public string AppChangeOrder { get; set; }

            /// <summary>
            /// Action Date
            /// </summary>
            [JsonProperty("ActDate")]
            public DateTime ActDate { get; set; }

            /// <summary>
            /// Description
            /// </summary>
            [MaxLength(60), JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
            public string Description { get; set; }

            /// <summary>
            /// UM
            /// </summary>
            [MaxLength(3), JsonProperty("UM")]
            public string UM { get; set; }

            /// <summary>
            /// Current change to Units
            /// </summary>
            [JsonProperty("ChangeCurUnits"), JsonConverter(typeof(DecimalConverter))]
            public decimal ChangeCurUnits { get; set; }

            /// <summary>
            /// Current Unit Cost
            /// </summary>
            [JsonProperty("CurUnitCost"), JsonConverter(typeof(DecimalConverter))]
            public decimal CurUnitCost { get; set; }

            /// <summary>
            /// Current change to Cost
            /// </summary>
            [JsonProperty("ChangeCurCost"), JsonConverter(typeof(DecimalConverter))]
            public decimal ChangeCurCost { get; set; }

            /// <summary>
            /// Old Subcontract # if item moved from one subcontract to this subcontract
            /// </summary>
            [MaxLength(30), JsonProperty("OldSL", NullValueHandling = NullValueHandling.Ignore)]
            public string OldSL { get; set; }

            /// <summary>
            /// Old Item Number if Item moved to different item number within this subcontract
            /// </summary>
            [JsonProperty("OldSLItem", NullValueHandling = NullValueHandling.Ignore)]
            public int? OldSLItem { get; set; }

            /// <summary>
            /// Old Change Order Number if Item moved to different change order number within this subcontract
            /// </summary>
            [JsonProperty("OldSLChangeOrder", NullValueHandling = NullValueHandling.Ignore)]
            public int? OldSLChangeOrder { get; set; }

            /// <summary>
            /// Old change to approved change order when changing or deleting an original change order item moved to a not associated with a C/O
            /// </summary>
            [MaxLength(10), JsonProperty("OldAppChangeOrder", NullValueHandling = NullValueHandling.Ignore)]
            public string OldAppChangeOrder { get; set; }

            /// <summary>
            /// Old Action Date
            /// </summary>
            [JsonProperty("OldActDate", NullValueHandling = NullValueHandling.Ignore)]
            public DateTime? OldActDate { get; set; }

            /// <summary>
            /// Old Description
            /// </summary>
            [MaxLength(60), JsonProperty("OldDescription", NullValueHandling = NullValueHandling.Ignore)]
            public string OldDescription { get; set; }

            /// <summary>
            /// Old UM
            /// </summary>
            [MaxLength(3), JsonProperty("OldUM", NullValueHandling = NullValueHandling.Ignore)]
            public string OldUM { get; set; }

            /// <summary>
            /// Old Units
            /// </summary>
            [JsonProperty("OldCurUnits", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
            public decimal? OldCurUnits { get; set; }

            /// <summary>
            /// Old Unit Cost
            /// </summary>
            [JsonProperty("OldUnitCost", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
            public decimal? OldUnitCost { get; set; }

            /// <summary>
            /// Old Cost
            /// </summary>
            [JsonProperty("OldCurCost", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
            public decimal? OldCurCost { get; set; }

            /// <summary>
            /// Notes
            /// </summary>
            [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
            public string Notes { get; set; }

            /// <summary>
            /// Unique Attachment ID
            /// </summary>
            [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
            public Guid? UniqueAttchID { get; set; }

            /// <summary>
            /// Change to PM Subcontract Sequence Number
            /// </summary>
            [JsonProperty("PMSLSeq", NullValueHandling = NullValueHandling.Ignore)]
            public int? PMSLSeq { get; set; }

            /// <summary>
            /// Batch KeyID
            /// </summary>
            [JsonProperty("KeyID")]
            public long KeyID { get; set; }

            /// <summary>
            /// Change to Subcontract Tax
            /// </summary>
            [JsonProperty("ChgToTax", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
            public decimal? ChgToTax { get; set; }

            /// <summary>
            /// Change to Subcontract Committed Tax
            /// </summary>
            [JsonProperty("ChgToJCCmtdTax", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
            public decimal? ChgToJCCmtdTax { get; set; }
        }
    }

    /// <summary>
    /// Flat row shape for a change order batch query, one row per batch detail item. Every row
    /// repeats the header keys (Co, Mth, BatchId, SL, SLChangeOrder) next to the item columns, so
    /// several rows can belong to one ChangeOrderBatchEntry. Dapper maps result columns to
    /// properties by name, so renaming a property here, or a column in the query, silently leaves
    /// that value at its default instead of failing. Property names and types match
    /// ChangeOrderBatchEntry and ChangeOrderBatchEntryItem one for one, so a row copies across
    /// field by field; a change to one class has to be made in the other too. Non-nullable members
    /// such as ActDate, ChangeCurUnits and KeyID need non-null columns, because Dapper cannot put a
    /// database null into them. Members that may be null are declared nullable to match. No
    /// MaxLength or JsonProperty attributes are declared here, so these rows carry no length limits
    /// or JSON names of their own; those rules live only on the nested model.
    /// </summary>
    public class ChangeOrderBatchEntryQueryResults
    {
        /// <summary>
        /// SL Co (Company number)
        /// </summary>
        public int Co { get; set; }

        /// <summary>
        /// Month
        /// </summary>
        public DateTime Mth { get; set; }

        /// <summary>
        /// Batch Id number, unique within company number and month
        /// </summary>
        public int BatchId { get; set; }

        /// <summary>
        /// Sequence number for the batch record
        /// </summary>
        public int BatchSeq { get; set; }

        /// <summary>
        /// A=Add, C=Change, D=Delete
        /// </summary>
        public string BatchTransType { get; set; }

        /// <summary>
        /// SL sequence number to update when changing or deleting
        /// </summary>
        public int? SLTrans { get; set; }

        /// <summary>
        /// Subcontract
        /// </summary>
        public string SL { get; set; }

        /// <summary>
        /// Item number
        /// </summary>
        public int SLItem { get; set; }

        /// <summary>
        /// Change Order number
        /// </summary>
        public int SLChangeOrder { get; set; }

        /// <summary>
        /// Approved Change Order
        /// </summary>
        public string AppChangeOrder { get; set; }

        /// <summary>
        /// Action Date
        /// </summary>
        public DateTime ActDate { get; set; }

        /// <summary>
        /// Description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// UM
        /// </summary>
        public string UM { get; set; }

        /// <summary>
        /// Current change to Units
        /// </summary>
        public decimal ChangeCurUnits { get; set; }

        /// <summary>
        /// Current Unit Cost
        /// </summary>
        public decimal CurUnitCost { get; set; }

        /// <summary>
        /// Current change to Cost
        /// </summary>
        public decimal ChangeCurCost { get; set; }

        /// <summary>
        /// Old Subcontract # if item moved from one subcontract to this subcontract
        /// </summary>
        public string OldSL { get; set; }

        /// <summary>
        /// Old Item Number if Item moved to different item number within this subcontract
        /// </summary>
        public int? OldSLItem { get; set; }

        /// <summary>
        /// Old Change Order Number if Item moved to different change order number within this subcontract
        /// </summary>
        public int? OldSLChangeOrder { get; set; }

        /// <summary>
        /// Old change to approved change order when changing or deleting an original change order item moved to a not associated with a C/O
        /// </summary>
        public string OldAppChangeOrder { get; set; }

        /// <summary>
        /// Old Action Date
        /// </summary>
        public DateTime? OldActDate { get; set; }

        /// <summary>
        /// Old Description
        /// </summary>
        public string OldDescription { get; set; }

        /// <summary>
        /// Old UM
        /// </summary>
        public string OldUM { get; set; }

        /// <summary>
        /// Old Units
        /// </summary>
        public decimal? OldCurUnits { get; set; }

        /// <summary>
        /// Old Unit Cost
        /// </summary>
       public decimal? OldUnitCost { get; set; }

        /// <summary>
        /// Old Cost
        /// </summary>
        public decimal? OldCurCost { get; set; }

        /// <summary>
        /// Notes
        /// </summary>
        public string Notes { get; set; }

        /// <summary>
        /// Unique Attachment ID
        /// </summary>
        public Guid? UniqueAttchID { get; set; }

        /// <summary>
        /// Change to PM Subcontract Sequence Number
        /// </summary>
        public int? PMSLSeq { get; set; }

        /// <summary>
        /// Batch KeyID
        /// </summary>
        public long KeyID { get; set; }

        /// <summary>
        /// Change to Subcontract Tax
        /// </summary>
        public decimal? ChgToTax { get; set; }

        /// <summary>
        /// Change to Subcontract Committed Tax
        /// </summary>
        public decimal? ChgToJCCmtdTax { get; set; }
   }
 }
