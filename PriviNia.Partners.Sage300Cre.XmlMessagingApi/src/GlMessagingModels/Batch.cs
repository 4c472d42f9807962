/*
 * Describes an outgoing batch of transactions, written as a Batch element with four attributes.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PriviNia.Partners.Sage300Cre.XmlMessagingApi.GlMessagingModels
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
        /// Starts empty. It is written as a TransactionList element with one Transaction child per
        /// entry.
        /// </summary>
        public List<Transaction> TransactionList { get; set; } = new List<Transaction>();
    }
}
