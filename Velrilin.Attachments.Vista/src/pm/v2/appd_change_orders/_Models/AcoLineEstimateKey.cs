/*
 * Points at an estimate row by item, phase and cost type on the change order key, without a phase
 * group.
 */
namespace Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Models
{
    public class AcoLineEstimateKey : AcoKey
    {
        public string ACOItem { get; set; }
        public string Phase { get; set; }
        public int CostType { get; set; }
    }
}
