/*
 * Returns the integer ObjectID under MBXMLMsgsRs/EquipmentAddRs/ObjectRef and throws with the
 * whole reply when that path is missing; a missing ObjectID throws a null reference exception.
 */
using System;
using System.Xml.Linq;

namespace Velrilin.Attachments.Sage100.Mbxml.Responses
{
    public static class EquipmentAddRs
    {
        public static int GetData(XElement element)
        {
            var ObjectRef = element.Element("MBXMLMsgsRs")?.Element("EquipmentAddRs")?.Element("ObjectRef");

            if (ObjectRef == null)
            {
                throw new Exception($"Unexpected EquipmentAddRs: {element}");
            }

            return Int32.Parse(ObjectRef.Element("ObjectID").Value);
        }
    }
}
