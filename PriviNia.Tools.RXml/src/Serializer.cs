/*
 * Serializes objects to XML with XmlSerializer, either as a string or as an XElement parsed from
 * that string with its namespace declaration attributes removed.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace PriviNia.Tools.RXml
{
    public class Serializer
    {
       
        public static XElement SerializeX<T>(T objectToSerialize)
        {
            var serialized = Serialize(objectToSerialize);
            // The temporary parent makes the parsed element one of the Descendants, so its own
            // xmlns attributes go too. Because the element has no parent, Add attaches it rather
            // than a copy.
            var rootElement = new XElement("rootNode");
            var element = XElement.Parse(serialized);
            rootElement.Add(element);
            rootElement.Descendants().Attributes().Where(x => x.IsNamespaceDeclaration).Remove();
            return element;
        }

        public static string Serialize<T>(T objectToSerialize)
        {
            string xmlData;

            var serializer = new XmlSerializer(typeof(T));
            using (var writer = new StringWriter())
            {
                using (XmlWriter xmlWriter = XmlWriter.Create(writer))
                {
                    serializer.Serialize(xmlWriter, objectToSerialize);
                    xmlData = writer.ToString();
                }
            }

            return xmlData;
        }
    }
}
