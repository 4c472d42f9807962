/*
 * Identifies one estimate row on an approved change order item by adding phase group, phase and
 * cost type. PhaseGroup is left out of JSON.
 */
using Newtonsoft.Json;
namespace Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Models
{
    public class AcoEstimateKey : AcoLineKey
    {
        [JsonIgnore]
        public int PhaseGroup { get; set; }
        public string Phase { get; set; }
        public int CostType { get; set; }
    }
}
