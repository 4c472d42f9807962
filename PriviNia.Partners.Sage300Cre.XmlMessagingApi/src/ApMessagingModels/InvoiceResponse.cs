/*
 * Maps one Invoice element inside a batch result, giving the vendor, invoice ID, per-invoice
 * status and any error text as attributes.
 */
using System.Xml.Serialization;

namespace PriviNia.Partners.Sage300Cre.XmlMessagingApi.ApMessagingModels
{
    public class InvoiceResponse
    {
        [XmlAttribute]
        public string Vendor { get; set; }

        [XmlAttribute]
        public string ID { get; set; }

        [XmlAttribute]
        public string Status { get; set; }

        [XmlAttribute]
        public string ErrorMessage { get; set; }
    }
}
