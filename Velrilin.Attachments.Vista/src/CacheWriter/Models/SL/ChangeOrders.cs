/*
 * Models a change order as a header of SLCo, SL and SLChangeOrder holding a list of
 * ChangeOrderItem entries, each with its own dates, amounts and identifiers, for JSON mapping with
 * Newtonsoft.Json. ChangeOrdersQueryResults places the header fields beside every item field, with
 * matching types, in one flat shape. One object of that class therefore carries the header
 * together with a single item. The flat class has no JSON attributes, so any serialization of it
 * uses the C# names as keys.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.SL
{
    public class ChangeOrder
    {
        [JsonProperty("SLCo")]
        public int SLCo { get; set; }

        [JsonProperty("SL")]
        [MaxLength(30)]
        public string SL { get; set; }

        [JsonProperty("SLChangeOrder")]
        public int SLChangeOrder { get; set; }

        /// <summary>
        /// Items has no null handling set, so a null list is written as "Items": null. An absent
        /// key leaves the property null, not an empty list.
        /// </summary>
        [JsonProperty("Items")]
        public List<ChangeOrderItem> Items { get; set; }

        /// <summary>
        /// Nested inside ChangeOrder, so outside code refers to it as ChangeOrder.ChangeOrderItem.
        /// </summary>
        public class ChangeOrderItem
        {
            /// <summary>
            /// Mth, ActDate and PostedDate are non-nullable DateTime, so a missing key leaves
            /// DateTime.MinValue rather than null.
            /// </summary>
            [JsonProperty("Mth")]
            public DateTime Mth { get; set; }

            [JsonProperty("SLTrans")]
            public int SLTrans { get; set; }

            [JsonProperty("SLItem")]
            public int SLItem { get; set; }

            [JsonProperty("AppChangeOrder", NullValueHandling = NullValueHandling.Ignore)]
            [MaxLength(10)]
            public string AppChangeOrder { get; set; }

            [JsonProperty("ActDate")]
            public DateTime ActDate { get; set; }

            [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
            [MaxLength(60)]
            public string Description { get; set; }

            [JsonProperty("UM")]
            [MaxLength(3)]
            public string UM { get; set; }

            /// <summary>
            /// The three change amounts go through the DecimalConverter named here. Because they
            /// are non-nullable, they read as 0 when absent.
            /// </summary>
            [JsonProperty("ChangeCurUnits")]
            [JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
            public decimal ChangeCurUnits { get; set; }

            [JsonProperty("ChangeCurUnitCost")]
            [JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
            public decimal ChangeCurUnitCost { get; set; }

            [JsonProperty("ChangeCurCost")]
            [JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
            public decimal ChangeCurCost { get; set; }

            [JsonProperty("BatchId")]
            public int BatchId { get; set; }

            [JsonProperty("PostedDate")]
            public DateTime PostedDate { get; set; }

            [JsonProperty("InUseBatchId", NullValueHandling = NullValueHandling.Ignore)]
            public int? InUseBatchId { get; set; }

            [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
            public string Notes { get; set; }

            [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
            public Guid? UniqueAttchID { get; set; }

            [JsonProperty("PurgeYN")]
            [MaxLength(1)]
            public string PurgeYN { get; set; }

            /// <summary>
            /// KeyID is a long here, wider than the int KeyId used by the PR models.
            /// </summary>
            [JsonProperty("KeyID")]
            public long KeyID { get; set; }

            /// <summary>
            /// Nullable tax amounts with Ignore, so null is omitted from output and only non-null
            /// values reach the converter.
            /// </summary>
            [JsonProperty("ChgToTax", NullValueHandling = NullValueHandling.Ignore)]
            [JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
            public decimal? ChgToTax { get; set; }

            [JsonProperty("ChgToJCCmtdTax", NullValueHandling = NullValueHandling.Ignore)]
            [JsonConverter(typeof(PriviNia.Core.SchemaTools.DecimalConverter))]
            public decimal? ChgToJCCmtdTax { get; set; }
        }
    }

    public class ChangeOrdersQueryResults
    {
        // Core ChangeOrder properties
        public int SLCo { get; set; }
        public string SL { get; set; }
        public int SLChangeOrder { get; set; }

        // ChangeOrderItem properties
        public DateTime Mth { get; set; }
        public int SLTrans { get; set; }
        public int SLItem { get; set; }
        public string AppChangeOrder { get; set; }
        public DateTime ActDate { get; set; }
        public string Description { get; set; }
        public string UM { get; set; }
        public decimal ChangeCurUnits { get; set; }
        public decimal ChangeCurUnitCost { get; set; }
        public decimal ChangeCurCost { get; set; }
        public int BatchId { get; set; }
        public DateTime PostedDate { get; set; }
        public int? InUseBatchId { get; set; }
        public string Notes { get; set; }
        public Guid? UniqueAttchID { get; set; }
        public string PurgeYN { get; set; }
        public long KeyID { get; set; }
        public decimal? ChgToTax { get; set; }
        public decimal? ChgToJCCmtdTax { get; set; }
    }
}
