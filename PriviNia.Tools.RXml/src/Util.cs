/*
 * Rebuilds an element tree recursively, with every element name reduced to its local name.
 */
using System.Linq;
using System.Xml.Linq;

namespace PriviNia.Tools.RXml
{
    public class Util
    {
        public static XElement StripNamespace(XElement xmlDocument)
        {
            XElement result;
            // Leaves keep their text and attributes as they are. Elements with children keep only
            // the rebuilt children, not their own attributes or text.
            if (!xmlDocument.HasElements)
            {
                result = new XElement(xmlDocument.Name.LocalName);
                result.Value = xmlDocument.Value;
                foreach (XAttribute attribute in xmlDocument.Attributes()) result.Add(attribute);
                return result;
            }
            result = new XElement(xmlDocument.Name.LocalName,
                xmlDocument.Elements().Select(el => StripNamespace(el)));
            return result;
        }
    }
}
