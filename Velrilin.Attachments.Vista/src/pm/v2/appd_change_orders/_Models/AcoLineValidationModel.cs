/*
 * Groups a change order line's contract item, IntExt value, units, unit price, approved amount and
 * unit of measure.
 */
namespace Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Models
{
    public class AcoLineValidationModel
    {
        public string ContractItem { get; set; }
        public string IntExt { get; set; }
        public decimal Units { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal ApprovedAmt { get; set; }
        public string UM { get; set; }
    }
}
