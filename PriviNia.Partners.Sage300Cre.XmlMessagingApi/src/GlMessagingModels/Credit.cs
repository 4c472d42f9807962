/*
 * One side of a transaction, written as a Credit element. Its account, summary, two references and
 * description are optional string attributes.
 */
using System.Xml.Serialization;

namespace PriviNia.Partners.Sage300Cre.XmlMessagingApi.GlMessagingModels
{
    public class Credit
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
