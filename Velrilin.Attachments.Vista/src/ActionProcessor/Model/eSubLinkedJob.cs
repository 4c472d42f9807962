/*
 * Pairs an int company number with a job code, serialized under the JSON names JCCo and Job.
 */
namespace Velrilin.Attachments.Vista.ActionProcessor.Model
{
    using Newtonsoft.Json;

    public class eSubLinkedJob
    {
        [JsonProperty("JCCo")]
        public int JcCo { get; set; }

        [JsonProperty("Job")]
        public string Job { get; set; }
    }
}
