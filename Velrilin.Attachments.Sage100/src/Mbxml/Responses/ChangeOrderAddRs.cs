/*
 * Returns the integer ObjectID under MBXMLMsgsRs/ChangeOrderAddRs/ObjectRef and throws with the
 * whole reply when that path is missing. A missing ObjectID throws a null reference exception.
 */
using System;
using System.Xml.Linq;

namespace Velrilin.Attachments.Sage100.Mbxml.Responses
{
    public static class ChangeOrderAddRs
    {
        public static int GetData(XElement element)
        {
            var ObjectRef = element.Element("MBXMLMsgsRs")?.Element("ChangeOrderAddRs")?.Element("ObjectRef");

            if (ObjectRef == null)
            {
                throw new Exception($"Unexpected ChangeOrderAddRs: {element}");
            }

            return Int32.Parse(ObjectRef.Element("ObjectID").Value);
        }
    }
}
