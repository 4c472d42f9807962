/*
 * Carries a link's sync settings: raw JSON blocks for submittals, RFIs and record documents, a
 * status dictionary for each side, status pairings between the two systems, a subscriber number
 * and two optional RFI feature flags.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PriviNia.Core.Cdx
{
    public class CdxConfigInfo
    {
        public JObject SubmittalConfig { get; set; }
        public JObject RfiConfig { get; set; }
        public JObject RecordDocumentsConfig { get; set; }
        public string ConnectingSystemName { get; set; }
    
        public string NewformaProjectId { get; set; }
        public string BallInCourt { get; set; }

        public Dictionary<string, string> SourceSystemSubmittalStatuses { get; set; }
        public Dictionary<string, string> TargetSystemSubmittalStatuses { get; set; }

        public IEnumerable<ProcoreNewformaMapping> SourceTargetSystemMappings { get; set; }
        
        public int SubscriberId { get; set; }

        public bool? IsRFIReOpenOptionsSupported { get; set; }



        public bool? IsRFIActionOptionsSupported { get; set; }

        /// <summary>
        /// One status pairing; the JsonProperty names fix the lower-camel keys it reads and writes,
        /// including the "newFormaStatus" spelling.
        /// </summary>
        public class ProcoreNewformaMapping
        {
            [JsonProperty(PropertyName = "procoreStatus")]
            public string ProcoreStatus { get; set; }
            [JsonProperty(PropertyName = "newFormaStatus")]
            public string NewformaStatus { get; set; }
        }
    }
}
