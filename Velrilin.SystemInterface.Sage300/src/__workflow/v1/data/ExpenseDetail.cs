/*
 * One expense entry with a string id, a value kept as a string, and its attachments.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Velrilin.SystemInterface.Sage300.__workflow.v1.data
{
    /// <summary>
    /// Concur Expenses
    /// </summary>
    public class ExpenseDetail
    {

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }

        /// <summary>
        /// Starts as an empty list, and a null is written explicitly rather than omitted.
        /// </summary>
        [JsonProperty("attachments", NullValueHandling = NullValueHandling.Include)]
        public List<ExpenseAttachment> Attachments { get; set; } = new List<ExpenseAttachment>();
    }
}
