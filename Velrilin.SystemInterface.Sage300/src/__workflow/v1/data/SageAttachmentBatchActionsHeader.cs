/*
 * Records one attachment batch action: its id, status, processing date and the result for each
 * attachment in it.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;

namespace Velrilin.SystemInterface.Sage300.__workflow.v1.data
{
    public class SageAttachmentBatchActionsHeader
    {
        [JsonProperty("action_id")]
        public string ActionId { get; set; }

        [JsonProperty("status")]
        [JsonConverter(typeof(StringEnumConverter))]
        public ActionStatus Status { get; set; }


        /// <summary>
        /// Not nullable, so when the JSON omits it the value stays at DateTime.MinValue.
        /// </summary>
        [JsonProperty("action_processed_date")]
        public DateTime ActionProcessedDate { get; set; }

        /// <summary>
        /// Starts empty, so a header without results serializes as an empty array rather than null.
        /// </summary>
        [JsonProperty("attachments")]
        public List<SageBatchActionsAttachment> Attachments { get; set; } = new List<SageBatchActionsAttachment>();
    }
}
