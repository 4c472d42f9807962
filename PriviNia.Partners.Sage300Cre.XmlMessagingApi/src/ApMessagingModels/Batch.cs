/*
 * Describes an outgoing batch of invoices, which XmlSerializer writes as a Batch element with
 * these four properties as attributes.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PriviNia.Partners.Sage300Cre.XmlMessagingApi.ApMessagingModels
{
    public class Batch
    {
        [XmlAttribute]
        public string ID { get; set; }

        [XmlAttribute]
        public string ApplicationOfOrigin { get; set; }

        [XmlAttribute]
        public string Description { get; set; }

        [XmlAttribute]
        public string BatchSource { get; set; }

        /// <summary>
        /// Starts empty so invoices can be added without a null check. It is written as an
        /// InvoiceList element with one Invoice child per entry.
        /// </summary>
        public List<Invoice> InvoiceList { get; set; } = new List<Invoice>();
    }
}
