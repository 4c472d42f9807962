using System;
using System.Xml.Linq;

namespace Velrilin.Attachments.Sage100.Mbxml.Responses
{
    /// <summary>
    /// Extracts the invoice ID from an APInvoiceAddWithWarningRs response.
    /// </summary>
    public static class APInvoiceAddWithWarningRs
    {
        public static int GetData(XElement element)
        {
            var ObjectRef = element.Element("MBXMLMsgsRs")?.Element("APInvoiceAddWithWarningRs")?.Element("ObjectRef");

            if (ObjectRef == null)
            {
                throw new Exception($"Unexpected APInvoiceAddWithWarningRs : {element}");
            }

            // The "ObjectID" spelling is read first, then "ObjectId"; a missing element throws a null reference
            // exception.
            return Int32.Parse((ObjectRef.Element("ObjectID") ?? ObjectRef.Element("ObjectId")).Value);
        }
    }
}
