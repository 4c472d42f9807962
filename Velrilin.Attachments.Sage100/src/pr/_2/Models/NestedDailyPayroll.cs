/*
 * Deserializes JSON of the form {"data": {...}} into a DailyPayroll held in Data.
 */
using Newtonsoft.Json;

namespace Velrilin.Attachments.Sage100.pr._2.Models
{
    public class NestedDailyPayroll
    {
        [JsonProperty("data")]
        public DailyPayroll Data { get; set; }
    }
}
