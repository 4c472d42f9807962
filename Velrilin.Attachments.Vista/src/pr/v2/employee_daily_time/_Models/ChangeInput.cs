/*
 * Change input: InputBase fields plus the __key locating the row.
 */
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.pr.v2.employee_daily_time._Models
{
    public class ChangeInput : InputBase
    {
        [JsonProperty("__key")]
        public DailyTimeItem Key { get; set; }
    }
}
