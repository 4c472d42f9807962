/*
 * Extends the change order key with ACOItem to select a single line.
 */
namespace Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Models
{
    public class AcoLineKey : AcoKey
    {
        public string ACOItem { get; set; }
    }
}
