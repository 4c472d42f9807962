/*
 * Pulls the new invoice's numeric ID from an APInvoiceAddRs reply, accepting either the ObjectID
 * or the ObjectId spelling. It throws when the reference, both spellings, or a valid integer is
 * missing.
 */
using System;
using System.Xml.Linq;

namespace Velrilin.Attachments.Sage100.Mbxml.Responses
{
    public static class APInvoiceAddRs
    {
        public static int GetData(XElement element)
        {
            // A null element or any missing level leaves this null, which leads to the throw
            // below.
            var ObjectRef = element?.Element("MBXMLMsgsRs")?.Element("APInvoiceAddRs")?.Element("ObjectRef");

            if (ObjectRef == null)
            {
                throw new Exception($"Unexpected APInvoiceAddRs: {element}");
            }

            int invoiceNumber = 0;
            string[] objectRefNames = new[] { "ObjectID", "ObjectId" }; // check for both names in loop below
            bool objectRef = false;
            // Both spellings are read, so if both exist the later ObjectId wins: ObjectID 12 and
            // ObjectId 15 return 15.
            foreach (var objectRefName in objectRefNames)
            {
                if (ObjectRef.Element(objectRefName) != null)
                {
                    objectRef = true;
                    if (!int.TryParse(ObjectRef.Element(objectRefName)?.Value, out invoiceNumber))
                    {
                        throw new Exception(ObjectRef.Element(objectRefName)?.Value + " is not a valid integer.");
                    }
                }
            }

            if (!objectRef)
            {
                throw new Exception($"Neither ObjectID or ObjectId were found in element: {ObjectRef}");
            }
            return invoiceNumber;
        }
    }
}
