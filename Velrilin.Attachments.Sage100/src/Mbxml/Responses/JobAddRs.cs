/*
 * Returns the integer ObjectID under MBXMLMsgsRs/JobAddRs/ObjectRef and throws with the whole
 * reply when that path is missing; a missing ObjectID throws a null reference exception.
 */
using System;
using System.Xml.Linq;

namespace Velrilin.Attachments.Sage100.Mbxml.Responses
{
    public static class JobAddRs
    {
        public static int GetData(XElement element)
        {
            var ObjectRef = element.Element("MBXMLMsgsRs")?.Element("JobAddRs")?.Element("ObjectRef");
            if (ObjectRef == null)
            {
                throw new Exception($"Unexpected JobAddRs: {element}");
            }

            return Int32.Parse(ObjectRef.Element("ObjectID").Value);
        }
    }
}
