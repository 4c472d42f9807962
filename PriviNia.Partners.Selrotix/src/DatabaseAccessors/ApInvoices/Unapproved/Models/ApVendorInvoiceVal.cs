/*
 * Vendor details for an AP invoice, mostly as strings: the vendor number, pay terms and method,
 * 1099 settings, hold flag, address, tax id and code, payment control and a message.
 */
namespace PriviNia.Partners.Selrotix.DatabaseAccessors.ApInvoices.Unapproved.Models
{
    public class ApVendorInvoiceVal
    {
        public int vendorout { get; set; }
        public string payterms { get; set; }
        public string eft { get; set; }
        public string v1099yn { get; set; }
        public string v1099Type { get; set; }
        /// <summary>
        /// v1099Box and cmacct are nullable, so a missing value stays null, while vendorout and
        /// apvmrefunqovr are plain ints that read as zero when unset.
        /// </summary>
        public int? v1099Box { get; set; }
        public string holdyn { get; set; }
        public string addnlinfo { get; set; }
        public string address { get; set; }
        public string city { get; set; }
        public string state { get; set; }
        public string zip { get; set; }
        public string country { get; set; }
        public string taxid { get; set; }
        public string taxcode { get; set; }
        public int apvmrefunqovr { get; set; }
        public string SeparatePayInvYN { get; set; }
        public string complied { get; set; }
        public int? cmacct { get; set; }
        public string paycontrol { get; set; }
        public string VendorABN { get; set; }
        public string paymethod { get; set; }

        public string msg { get; set; }
    }
}
