/*
 * Maps one Error element of a message response, reading its code and message from attributes.
 */
using System.Xml.Serialization;

namespace PriviNia.Partners.Sage300Cre.XmlMessagingApi.ApMessagingModels
{
    public class Error
    {
        [XmlAttribute]
        public string Code { get; set; }

        [XmlAttribute]
        public string Message { get; set; }
    }
}
