/*
 * Counts returned on success: the records the cache accepted as created, updated and deleted,
 * summed across every batch of the run.
 */
using Newtonsoft.Json;
using Velrilin.Attachments.Vista;
using System.ComponentModel.DataAnnotations;
using System.Net.Http;

namespace Velrilin.Attachments.Vista.pr.v2.pay_sequences.refresh_pay_period
{
    public class SuccessOutput
    {
        [JsonProperty("added")]
        public int added { get; set; }
        [JsonProperty("changed")]
        public int changed { get; set; }
        [JsonProperty("removed")]
        public int removed { get; set; }
    }
}
