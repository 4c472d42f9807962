/*
 * Maps one Batch element of a posting result. ID, Status and ErrorMessage come from attributes,
 * and the InvoiceList element holds one Invoice child per InvoiceResponse.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PriviNia.Partners.Sage300Cre.XmlMessagingApi.ApMessagingModels
{
    public class ApBatchResponse
    {
        [XmlAttribute]
        public string ID { get; set; }

        [XmlAttribute]
        public string Status { get; set; }

        [XmlAttribute]
        public string ErrorMessage { get; set; }

        [XmlArray]
        [XmlArrayItem(ElementName = "Invoice", Type = typeof(InvoiceResponse))]
        public List<InvoiceResponse> InvoiceList { get; set; }
    }
}
