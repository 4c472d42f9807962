/*
 * Enable flag for customer contacts; its Description lists the contact, phone, address and
 * attribute tables.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1
{
    public class CustomerContactsConfig
    {
        [Description(@"PA_CONTACTS_MASTER, PA_PHONE_MASTER, PA_ADDRESS_MASTER, PA_CONTACT_ATTRIB -> spectrum/ar/1/customer_contacts")]
        public bool Enable { get; set; }

    }
}
