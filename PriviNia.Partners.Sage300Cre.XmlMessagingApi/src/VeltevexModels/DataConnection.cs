/*
 * Holds a connection URL as a single attribute.
 */
using System.Xml.Serialization;

namespace PriviNia.Partners.Sage300Cre.XmlMessagingApi.VeltevexModels
{
    public class DataConnection
    {
        [XmlAttribute]
        public string URL { get; set; }
    }
}
