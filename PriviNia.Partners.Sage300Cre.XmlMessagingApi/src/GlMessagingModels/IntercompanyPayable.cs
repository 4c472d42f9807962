/*
 * Written as an IntercompanyPayable child of a transaction. Its account, summary, two references
 * and description are optional string attributes.
 */
using System.Xml.Serialization;

namespace PriviNia.Partners.Sage300Cre.XmlMessagingApi.GlMessagingModels
{
    public class IntercompanyPayable
    {
        [XmlAttribute]
        public string Account { get; set; }

        [XmlAttribute]
        public string Summary { get; set; }

        [XmlAttribute]
        public string Reference1 { get; set; }

        [XmlAttribute]
        public string Reference2 { get; set; }

        [XmlAttribute]
        public string Description { get; set; }
    }
}
