using System.Xml.Linq;
using System.Linq;

#nullable disable
namespace Velrilin.Attachments.Sage100.Extensions
{
    /// <summary>
    /// Small builders that add a node and return it, so callers can keep chaining onto the new
    /// node.
    /// </summary>
    public static class XElementlExtensions
    {
        public static XAttribute AddNewAttribute(this XElement element, XName name, object value)
        {
            var attribute = new XAttribute(name, value);
            element.Add(attribute);

            return attribute;
        }

        public static XElement AddNewElement(this XElement element, string name)
        {
            var child = new XElement(name);
            element.Add(child);

            return child;
        }

        public static XElement AddNewElement(this XElement element, XName name, object content)
        {
            var child = new XElement(name, content);
            element.Add(child);

            return child;
        }
        
        // follows the chain of first child elements and returns the first one that has a specified attribute
        // if the current element has the attribute, that element is returned
        // returns null if no matching element is found
        public static XElement FindChildWithAttribute(this XElement element, string attributeName)
        {
            // Only the first child is ever followed, so a matching attribute on a later sibling is
            // never found.
            var child = element.Elements().FirstOrDefault();

            if (element.Attribute(attributeName) != null)
                return element;
            else if (child != null)
                return FindChildWithAttribute(child, attributeName);
            else return null;
        }
    }
}
