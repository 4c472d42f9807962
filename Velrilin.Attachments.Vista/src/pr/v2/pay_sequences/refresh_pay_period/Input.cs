/*
 * The action's input JSON. The company, group and end date select the source and cache records,
 * and the flag turns on the removal of cached records that are no longer in the source.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.pr.v2.pay_sequences.refresh_pay_period
{
    public class Input
    {
        [JsonProperty("PRCo")]
        public int PRCo { get; set; }
        [JsonProperty("PRGroup")]
        public int PRGroup { get; set; }
        [JsonProperty("PREndDate")]
        public DateTime PREndDate { get; set; }
        [JsonProperty("__EnableRefreshCacheDeleteDetection")] 
        public bool EnableRefreshDeletedRecords { get; set; }
    }
}
