/*
 * Carries the filters for refreshing cached cost phase periods, bound from the JSON keys named in
 * the JsonProperty attributes.
 */
using Velrilin.Attachments.Spectrum.Shared.refresh_cache;
using System;
using System.Data;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1.cost_phase_periods.refresh_cache
{
    public class RefreshCacheCostPhasePeriodsInput : IRefreshCacheInput
    {
        [JsonProperty("COMPANY_CODE")]
        public string CompanyCode { get; set; }
        /// <summary>
        /// Job, phase and cost type default to an empty string, while the year and period bounds
        /// default to 0 when absent.
        /// </summary>
        [JsonProperty("JOB_NUMBER")]
        public string JobNumber { get; set; } = String.Empty;
        [JsonProperty("PHASE_CODE")]
        public string PhaseCode { get; set; } = String.Empty;

        [JsonProperty("COST_TYPE")]
        public string CostType { get; set; } = String.Empty;
        [JsonProperty("__Start_YEAR")]
        public int StartYear { get; set; }
        [JsonProperty("__Start_PERIOD")]
        public int StartPeriod { get; set; }
        [JsonProperty("__End_YEAR")]
        public int EndYear { get; set; }
        [JsonProperty("__End_PERIOD")]
        public int EndPeriod { get; set; }
        [JsonProperty("__EnableRefreshCacheDeleteDetection")]
        public bool EnableRefreshCacheDelete { get; set; }

        /// <summary>
        /// Reads and writes the same value as EnableRefreshCacheDelete, so setting either one
        /// changes both.
        /// </summary>
        public bool EnableRefreshDeletedRecords
        {
            get => EnableRefreshCacheDelete;
            set => EnableRefreshCacheDelete = value;
        }

        /// <summary>
        /// Accepts every input: it ignores the connection and always returns success with an empty
        /// code and message.
        /// </summary>
        public (bool Successful, string MessageCode, string Message) Validate(IDbConnection connection = null)
        {
          return (true, "", "");
        }
    }
}
