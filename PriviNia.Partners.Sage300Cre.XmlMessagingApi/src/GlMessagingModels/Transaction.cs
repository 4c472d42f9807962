/*
 * Describes one transaction as an element with date, journal, amount and method attributes. It has
 * up to four child elements for the debit, credit and intercompany sides, and any child left null
 * is left out.
 */
using System.Xml.Serialization;


namespace PriviNia.Partners.Sage300Cre.XmlMessagingApi.GlMessagingModels
{
    public class Transaction
    {
        [XmlAttribute]
        public string AccountingDate { get; set; }

        [XmlAttribute]
        public string Journal { get; set; }

        [XmlAttribute]
        public string Amount { get; set; }

        [XmlAttribute]
        public string AccountingMethod { get; set; }

        public Debit Debit { get; set; }

        public Credit Credit { get; set; }

        public IntercompanyPayable IntercompanyPayable { get; set; }

        public IntercompanyReceivable IntercompanyReceivable { get; set; }
    }
}
