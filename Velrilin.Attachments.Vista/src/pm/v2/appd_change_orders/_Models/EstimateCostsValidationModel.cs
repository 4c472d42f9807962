/*
 * Holds an estimate's cost, hour and unit figures along with its unit of measure, pricing method
 * and hour-tracking flag. EstimateCostsValidator checks these fields against each other.
 */
namespace Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Models
{
    public class EstimateCostsValidationModel
    {
        public decimal EstCost { get; set; }
        public decimal HourCost { get; set; }
        public decimal EstHours { get; set; }
        public decimal UnitCost { get; set; }
        public decimal EstUnits { get; set; }
        public decimal UnitHours { get; set; }
        public bool TrackHours { get; set; }
        public string UM { get; set; }
        public string PricingMethod { get; set; }
    }
}
