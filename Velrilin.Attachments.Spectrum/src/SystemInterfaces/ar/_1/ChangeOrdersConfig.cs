/*
 * Enable flag for change orders; its Description names the header, revenue and notes tables and
 * the target endpoint.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1
{
    public class ChangeOrdersConfig
    {
        [Description(@"CR_CHANGE_ORDER_HEADER_MC, CR_CHANGE_ORDER_REVENUE_MC, CR_CHANGE_ORDER_NOTES_MC -> spectrum/ar/1/change_orders")]
        public bool Enable { get; set; }

    }
}
