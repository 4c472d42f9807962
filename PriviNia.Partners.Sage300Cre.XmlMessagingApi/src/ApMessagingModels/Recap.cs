/*
 * Maps the Recap element of a return parameter: a name, an error flag parsed as an XML boolean,
 * and the Batch results in BatchList.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PriviNia.Partners.Sage300Cre.XmlMessagingApi.ApMessagingModels
{
    public class Recap
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public bool ContainsErrors { get; set; }

        [XmlArray]
        [XmlArrayItem(ElementName = "Batch", Type = typeof(ApBatchResponse))]
        public List<ApBatchResponse> BatchList { get; set; }
    }
}
