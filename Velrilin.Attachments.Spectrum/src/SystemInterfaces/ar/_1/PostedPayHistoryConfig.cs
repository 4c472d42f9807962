/*
 * Enable flag for posted payment history; its Description names the pay adjust history table.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1
{
    public class PostedPayHistoryConfig
    {
        [Description(@"CR_PAY_ADJUST_HISTORY_MC  -> spectrum/ar/1/posted_pay_history")]
        public bool Enable { get; set; }

    }
}
