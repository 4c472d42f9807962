/*
 * Enable flag for sales taxes; its Description names the sales tax master table and its endpoint.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1
{
    public class SalesTaxesConfig
    {
        [Description(@"CR_SALES_TAX_MASTER_MC -> spectrum/ar/1/sales_taxes")]
        public bool Enable { get; set; }

    }
}
