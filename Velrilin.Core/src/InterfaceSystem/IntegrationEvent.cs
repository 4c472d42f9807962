using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace Velrilin.Core.InterfaceSystem
{
    /// <summary>
    /// This is the common envelope, and its JSON names are fixed by the attributes.
    /// </summary>
    [JsonObject]
    public class EventDataBase
    {
        [JsonProperty("id")]
        public Guid Id { get; set; }

        [JsonProperty ("eventType")]
        public EventType EventType { get; set; }

        /// <summary>
        /// Coordinated Universal Time (UTC) when the event occurred.
        /// </summary>
        [JsonProperty("eventUtc")]
        public DateTime EventUtc { get; set; }
    }

    /// <summary>
    /// For deletes, CurrentData and PreviousData can both hold the content from before the delete.
    /// </summary>
    public class IntegrationDataEventData : EventDataBase
    {
        [JsonProperty("subscriberId")]
        public int SubscriberId { get; set; }

        [JsonProperty("dataObjectId")]
        public int DataObjectId { get; set; }

        [JsonProperty("dataObjectCode")]
        public string DataObjectCode { get; set; }

        /// <summary>
        /// For updates and deletes. The content before the change occurred.
        /// </summary>
        [JsonProperty("previousData")]
        public JObject PreviousData { get; set; }

        /// <summary>
        /// The content of the change.  For updates and inserts, this will be the new current state of the content.
        /// For deletes, this will be the content before the delete was performed.
        /// </summary>
        [JsonProperty("currentData")]
        public JObject CurrentData { get; set; }
    }
}
