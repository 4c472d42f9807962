/*
 * Input for refreshing the cached phases of one job, with JSON names matching the Spectrum
 * columns. Validate accepts every input and ignores the connection. JobNumber defaults to empty.
 */
using System.Data;
using Newtonsoft.Json;
using Velrilin.Attachments.Spectrum.Shared.refresh_cache;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1.job_phases._Model
{
    public class RefreshCacheJobPhasesInput : IRefreshCacheInput
    {
        [JsonProperty("Job_Number")]
        public string JobNumber { get; set; } = string.Empty;
        [JsonProperty("Company_Code")]
        public string CompanyCode { get; set; }

        [JsonProperty("__EnableRefreshCacheDeleteDetection")]
        public bool EnableRefreshDeletedRecords { get; set; }


        public (bool Successful, string MessageCode, string Message) Validate(IDbConnection connection = null)
        {
            return (true, string.Empty, string.Empty);
        }
    }
}
