/*
 * Carries a refresh-cache request for posted invoices, with a JSON switch for delete detection.
 */
using System.Collections.Generic;
using System.Data;
using Velrilin.Attachments.Sage300.ActionProcessors.Models;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.posted_invoices.refresh_cache
{
    public class RefreshCachePostedInvoicesInput: IRefreshCacheInput
    {

        public string Invoice { get; set; }

        public string Vendor { get; set; }

        public IEnumerable<string> Commitments { get; set; }

        /// <summary>
        /// Bound from the JSON key __EnableRefreshCacheDeleteDetection, not from the property's own
        /// name.
        /// </summary>
        [JsonProperty("__EnableRefreshCacheDeleteDetection")]
        public bool EnableRefreshDeletedRecords { get; set; }

        /// <summary>
        /// Always reports success without touching the connection.
        /// </summary>
        public (bool, string, string) Validate(IDbConnection connection) => (true, null, null);
    }
}
