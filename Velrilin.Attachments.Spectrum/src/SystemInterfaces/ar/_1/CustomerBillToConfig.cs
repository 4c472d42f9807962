/*
 * Enable flag for customer bill-to data; its Description names the alternate bill-to address
 * table.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1
{
    public class CustomerBillToConfig
    {
        [Description(@"CR_ALTERNATE_BILLTO_ADDR_MC -> spectrum/ar/1/customer_bill_to")]
        public bool Enable { get; set; }

    }
}
