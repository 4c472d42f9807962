/*
 * Enable flag for invoices; its Description names the header and detail tables behind the invoices
 * endpoint.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1
{
    public class InvoicesConfig
    {
        [Description(@"CR_INVOICE_HEADER_MC, CR_INVOICE_DETAIL_MC -> spectrum/ar/1/invoices")]
        public bool Enable { get; set; }

    }
}
