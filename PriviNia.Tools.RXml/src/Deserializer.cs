/*
 * Turns XML into an object of TOutType with XmlSerializer. The XElement overload reparses its text
 * into an XmlDocument and passes it on, and the XmlDocument overload reads the document's string
 * form through a StringReader. A rootNodeName replaces the expected root element name.
 */
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace PriviNia.Tools.RXml
{
    public class Deserializer
    {
        public static TOutType Deserialize<TOutType>(XElement xmlElement, string rootNodeName = null)
        {
            var doc = new XmlDocument();
            doc.LoadXml(xmlElement.ToString());

            return Deserialize<TOutType>(doc, rootNodeName);
        }

        public static TOutType Deserialize<TOutType>(XmlDocument xmlDoc, string rootNodeName = null)
        {
            var outerXml = xmlDoc.OuterXml;

            XmlSerializer serializer;
            // Null, empty or whitespace names keep the type's own root mapping.
            if (string.IsNullOrWhiteSpace(rootNodeName))
                serializer = new XmlSerializer(typeof (TOutType));
            else
                serializer = new XmlSerializer(typeof (TOutType), new XmlRootAttribute
                {
                    ElementName = rootNodeName,
                });

            using (TextReader textReader = new StringReader(outerXml))
            {
                return (TOutType)serializer.Deserialize(textReader);
            }
        }
    }
}
