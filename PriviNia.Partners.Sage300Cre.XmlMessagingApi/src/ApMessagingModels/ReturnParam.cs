/*
 * Maps a ReturnParam element with name and type attributes and a nested Recap element that holds
 * batch results.
 */
using System.Xml.Serialization;

namespace PriviNia.Partners.Sage300Cre.XmlMessagingApi.ApMessagingModels
{
    public class ReturnParam
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Type { get; set; }

        [XmlElement]
        public Recap Recap { get; set; }
    }
}
