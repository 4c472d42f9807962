/*
 * Exposes Util.StripNamespace as an XElement extension method, forwarding the call unchanged.
 */
using System.Xml.Linq;

namespace PriviNia.Tools.RXml.Extensions
{
    public static class XmlExtensions
    {
        public static XElement StripNamespace(this XElement xml)
        {
            return Util.StripNamespace(xml);
        }
    }
}
