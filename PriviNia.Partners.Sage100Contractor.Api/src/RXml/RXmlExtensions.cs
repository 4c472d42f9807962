using System.Xml.Linq;
using PriviNia.Tools.RXml;

namespace PriviNia.Partners.Sage100Contractor.Api.RXml
{
    /// <summary>Extension forms of the RXml tool's serializer and namespace stripping.</summary>
    public static class RXmlExtensions
    {
        public static XElement SerializeX<T>(this T objectToSerialize)
        {
            return Serializer.SerializeX(objectToSerialize);
        }

        public static XElement StripNamespace(this XElement xml)
        {
            return Util.StripNamespace(xml);
        }
    }
}
