/*
 * Success body that the vendor compliance change handler returns once a save completes.
 */
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ExtensionMethods;
using GnetLogger;
using Dapper;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.Http.Formatting;

namespace Velrilin.Attachments.Vista.ap.v2.vendor_compliances._Models
{
    public class VendorComplianceSuccess
    {
        /// <summary>
        /// Serialized under the lower-case name success, so the body reads success: true.
        /// </summary>
        [JsonProperty("success")]
        public bool Success { get; set; }
    }
}
