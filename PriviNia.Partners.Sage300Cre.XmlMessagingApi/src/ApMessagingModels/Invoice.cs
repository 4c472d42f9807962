/*
 * Describes one invoice in an outgoing batch. Its scalar properties become attributes and its
 * distribution lines follow as child elements. Amounts and the five dates are strings, so their
 * text goes out unchanged and nothing here formats or checks them.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PriviNia.Partners.Sage300Cre.XmlMessagingApi.ApMessagingModels
{
    public class Invoice
    {
        [XmlAttribute]
        public string ID { get; set; }

        [XmlAttribute]
        public string Vendor { get; set; }

        [XmlAttribute]
        public string Description { get; set; }

        [XmlAttribute]
        public string Amount { get; set; }

        [XmlAttribute]
        public string Tax { get; set; }

        [XmlAttribute]
        public string DiscountOffered { get; set; }

        [XmlAttribute]
        public string MiscDeduction { get; set; }

        [XmlAttribute]
        public string InvoiceDate { get; set; }

        [XmlAttribute]
        public string ReceivedDate { get; set; }

        [XmlAttribute]
        public string DiscountDate { get; set; }

        [XmlAttribute]
        public string PaymentDate { get; set; }

        [XmlAttribute]
        public string AccountingDate { get; set; }

        [XmlAttribute]
        public string Code1 { get; set; }

        [XmlAttribute]
        public string Code2 { get; set; }

        /// <summary>
        /// The SummaryPayee attributes are left out of the output when they are null.
        /// </summary>
        [XmlAttribute]
        public string SummaryPayeeName { get; set; }

        [XmlAttribute]
        public string SummaryPayeeAddress1 { get; set; }

        [XmlAttribute]
        public string SummaryPayeeAddress2 { get; set; }

        [XmlAttribute]
        public string SummaryPayeeCity { get; set; }

        [XmlAttribute]
        public string SummaryPayeeState { get; set; }

        [XmlAttribute]
        public string SummaryPayeeZip { get; set; }

        /// <summary>
        /// Starts empty so lines can be added directly. It is written as a DistributionList element
        /// with one Distribution child per entry.
        /// </summary>
        public List<Distribution> DistributionList { get; set; } = new List<Distribution>();
    }
}
