/*
 * Enable flag for unposted cash receipts; its Description names the receipt and receipt detail
 * tables and the endpoint.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1
{
    public class UnpostedCashReceiptsConfig
    {
        [Description(@"CR_CASH_RECEIPT_TRAN_MC, CR_CASH_RECEIPT_TRAN_DET_MC -> spectrum/ar/1/unposted_receipts")]
        public bool Enable { get; set; }

    }
}
