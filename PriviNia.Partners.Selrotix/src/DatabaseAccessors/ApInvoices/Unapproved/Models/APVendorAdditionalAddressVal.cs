/*
 * Flat string model for a vendor additional address, with a message field alongside name, street
 * lines, city, state, zip and country.
 */
namespace PriviNia.Partners.Selrotix.DatabaseAccessors.ApInvoices.Unapproved.Models
{
    public class APVendorAdditionalAddressVal
    {
        public string Message { get; set; }

        public string Name { get; set; }

        public string Address2 { get; set; }

        public string Address { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string Zip { get; set; }

        public string Country { get; set; }
    }
}
