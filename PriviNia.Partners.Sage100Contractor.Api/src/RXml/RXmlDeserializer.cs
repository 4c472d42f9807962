using System;
using System.Globalization;
using System.Xml.Linq;
using PriviNia.Tools.RXml;

namespace PriviNia.Partners.Sage100Contractor.Api.RXml
{
    public static class RXmlDeserializer
    {
        /// <summary>
        /// Deserializes the element as it stands, with no reshaping of the Sage xml. The element's
        /// own name is taken as the root, so a query response such as ARInvoiceLineQryRs reads into
        /// ARInvoiceLine.
        /// </summary>
        public static T DeserializeRaw<T>(XElement xml)
        {
            return Deserializer.Deserialize<T>(xml, xml.Name.LocalName);
        }

        /// <summary>
        /// Builds a T from one row's attributes: each attribute sets the property of the same name,
        /// converted to its type. Attributes with no matching property are skipped.
        /// </summary>
        public static T DeserializeFromAttributes<T>(XElement row) where T : new()
        {
            var result = new T();
            foreach (var attribute in row.Attributes())
            {
                var property = typeof(T).GetProperty(attribute.Name.LocalName);
                if (property == null || !property.CanWrite)
                    continue;
                var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                property.SetValue(result, Convert.ChangeType(attribute.Value, type, CultureInfo.InvariantCulture));
            }
            return result;
        }
    }
}
