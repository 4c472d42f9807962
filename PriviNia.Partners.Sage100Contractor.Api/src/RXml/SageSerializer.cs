using System.Xml.Linq;
using System.Xml.XPath;
using PriviNia.Tools.RXml;

namespace PriviNia.Partners.Sage100Contractor.Api.RXml
{
    public static class SageSerializer
    {
        /// <summary>
        /// Reads the message under MBXMLMsgsRs of a whole response into T. The Sage xml is
        /// flattened first (ObjectRef wrappers removed, *Ref elements reduced to their ObjectID),
        /// so <ClientRef><ObjectID>5</ObjectID></ClientRef> fills a string ClientRef with "5".
        /// </summary>
        public static T Deserialize<T>(XElement response)
        {
            var message = response.XPathSelectElement("//MBXMLMsgsRs/*").FlattenSage100Xml();
            return Deserializer.Deserialize<T>(message, message.Name.LocalName);
        }
    }
}
