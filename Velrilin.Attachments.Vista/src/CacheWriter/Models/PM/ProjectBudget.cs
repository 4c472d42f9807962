/*
 * Defines the JSON shape of a budget header and its nested line items, which arrive together in
 * one object under the "ProjectBudgetLineItems" key. The header and each LineItem both carry PMCo,
 * Project and BudgetNo with the same length limits. Quantity and cost values on line items are
 * read and written through DecimalConverter from PriviNia.Core.SchemaTools instead of the default
 * decimal handling, and are dropped from output when null. HeaderKeyID is kept out of JSON
 * entirely, so code must assign it after deserializing.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using PriviNia.Core.SchemaTools;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.PM
{
    public class ProjectBudget
    {
        /// <summary>
        /// Nested type, named ProjectBudget.LineItem from outside this class.
        /// </summary>
        public class LineItem
        {
            [JsonProperty("PMCo")]
            public int PMCo { get; set; }

            [JsonProperty("Project")]
            [MaxLength(10)]
            public string Project { get; set; }

            [JsonProperty("BudgetNo")]
            [MaxLength(10)]
            public string BudgetNo { get; set; }

            /// <summary>
            /// Seq, GroupNo, Line and PhaseGroup are non-nullable ints. Absent keys become 0, and a
            /// JSON null throws on deserialization.
            /// </summary>
            [JsonProperty("Seq")]
            public int Seq { get; set; }

            /// <summary>
            /// Holds one character and is written even when null.
            /// </summary>
            [JsonProperty("CostLevel")]
            [MaxLength(1)]
            public string CostLevel { get; set; }

            [JsonProperty("GroupNo")]
            public int GroupNo { get; set; }

            [JsonProperty("Line")]
            public int Line { get; set; }

            [JsonProperty("BudgetCode", NullValueHandling = NullValueHandling.Ignore)]
            [MaxLength(10)]
            public string BudgetCode { get; set; }

            [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
            [MaxLength(60)]
            public string Description { get; set; }

            [JsonProperty("PhaseGroup")]
            public int PhaseGroup { get; set; }

            [JsonProperty("Phase", NullValueHandling = NullValueHandling.Ignore)]
            [MaxLength(20)]
            public string Phase { get; set; }

            /// <summary>
            /// Nullable, so a line without a cost type keeps null and omits the key on output.
            /// </summary>
            [JsonProperty("CostType", NullValueHandling = NullValueHandling.Ignore)]
            public int? CostType { get; set; }

            /// <summary>
            /// Each decimal? here pairs NullValueHandling.Ignore with DecimalConverter. A null is
            /// skipped before the converter runs, both when reading and when writing.
            /// </summary>
            [JsonProperty("Units", NullValueHandling = NullValueHandling.Ignore)]
            [JsonConverter(typeof(DecimalConverter))]
            public decimal? Units { get; set; }

            [JsonProperty("UM", NullValueHandling = NullValueHandling.Ignore)]
            [MaxLength(3)]
            public string UM { get; set; }

            [JsonProperty("HrsPerUnit", NullValueHandling = NullValueHandling.Ignore)]
            [JsonConverter(typeof(DecimalConverter))]
            public decimal? HrsPerUnit { get; set; }

            [JsonProperty("Hours", NullValueHandling = NullValueHandling.Ignore)]
            [JsonConverter(typeof(DecimalConverter))]
            public decimal? Hours { get; set; }

            [JsonProperty("HourCost", NullValueHandling = NullValueHandling.Ignore)]
            [JsonConverter(typeof(DecimalConverter))]
            
            public decimal? HourCost { get; set; }

            [JsonProperty("UnitCost", NullValueHandling = NullValueHandling.Ignore)]
            [JsonConverter(typeof(DecimalConverter))]
            public decimal? UnitCost { get; set; }

            [JsonProperty("Markup", NullValueHandling = NullValueHandling.Ignore)]
            [JsonConverter(typeof(DecimalConverter))]
            public decimal? Markup { get; set; }

            [JsonProperty("Amount", NullValueHandling = NullValueHandling.Ignore)]
            [JsonConverter(typeof(DecimalConverter))]
            public decimal? Amount { get; set; }

            [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
            public string Notes { get; set; }

            [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
            public Guid? UniqueAttchID { get; set; }

            /// <summary>
            /// Nullable but without NullValueHandling, so an unset key is written as "KeyID": null
            /// instead of being omitted.
            /// </summary>
            [JsonProperty("KeyID")]
            public long? KeyID { get; set; }

            /// <summary>
            /// JsonIgnore keeps HeaderKeyID out of both reading and writing. After deserialization
            /// it is 0 until code sets it.
            /// </summary>
            [JsonIgnore]
            public int HeaderKeyID { get; set; }
        }

        [JsonProperty("PMCo")]
        public int PMCo { get; set; }

        [JsonProperty("Project")]
        [MaxLength(10)]
        public string Project { get; set; }

        [JsonProperty("BudgetNo")]
        [MaxLength(10)]
        public string BudgetNo { get; set; }

        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string Description { get; set; }

        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }

        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchID { get; set; }

        /// <summary>
        /// Like the line item KeyID, a null here is written explicitly rather than omitted.
        /// </summary>
        [JsonProperty("KeyID")]
        public long? KeyID { get; set; }

        /// <summary>
        /// The JSON key differs from the property name. A missing key leaves LineItems null, an
        /// empty array gives zero items, and a null array is written as null rather than omitted.
        /// </summary>
        [JsonProperty("ProjectBudgetLineItems")]
        public LineItem[] LineItems { get; set; }
    }
}
