/*
 * Describes the JSON shape of a subcontract refresh request. Company fields default to -1 and text
 * fields to an empty string, so an omitted JSON property means no filter.
 * EnableRefreshDeletedRecords is an alias that reads and writes the same flag bound to
 * "__EnableRefreshCacheDeleteDetection".
 */
using Newtonsoft.Json;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using System;
using System.Data;

namespace Velrilin.Attachments.Vista.sl.v2.subcontracts.refresh_cache {
    public class RefreshCacheSubcontractsInput : IRefreshCacheInput
    {
        [JsonProperty("SLCo")]
        public Int32 SLCo { get; set; } = -1;
        [JsonProperty("SL")]
        public String SL { get; set; } = string.Empty;
        [JsonProperty("JCCo")]
        public Int32 JCCo { get; set; } = -1;
        [JsonProperty("Job")]
        public String Job { get; set; } = string.Empty;
        [JsonProperty("__EnableRefreshCacheDeleteDetection")]
        public Boolean EnableRefreshCacheDelete { get; set; }

    
        public Boolean EnableRefreshDeletedRecords
        {
            get
            {
                return EnableRefreshCacheDelete;
            }
            set
            {
                EnableRefreshCacheDelete = value;
            }
               
        }

    

        /// <summary>
        /// Accepts every input and ignores the connection. The only check on SLCo happens later, in
        /// DataReader.GetObjects.
        /// </summary>
        public (bool, string, string) Validate(IDbConnection connection = null)
        {
            return (true, string.Empty, string.Empty);
        }
    }
}
