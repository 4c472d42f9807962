/*
 * Describes one expense export file: its id, dates, processing status, total value and the
 * individual expenses it contains.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;

namespace Velrilin.SystemInterface.Sage300.__workflow.v1.data
{
    public class ExpenseExportFile
    {


        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("exported_date")]
        public DateTime ExportedDate { get; set; }

        /// <summary>
        /// Nullable and written as an explicit null, so an export with no completion date still
        /// carries the completed_date key.
        /// </summary>
        [JsonProperty("completed_date", NullValueHandling = NullValueHandling.Include)]
        public DateTime? CompletedDate { get; set; }

        /// <summary>
        /// Serialized as the enum member's name; since the type is not nullable, the Include
        /// setting never has a null to write.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        [JsonProperty("status", NullValueHandling = NullValueHandling.Include)]
        public ExpenseExportFileStatus Status {get;set;}

        /// <summary>
        /// Concur Total vakue base on this report
        /// </summary>
        [JsonProperty("total_value")]
        public decimal TotalValue { get; set; }


        /// <summary>
        /// Concur Expenses
        /// </summary>
        [JsonProperty("expense_details")]
        public List<ExpenseDetail> ExpenseDetails { get; set; }
    }
}
