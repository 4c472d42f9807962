/*
 * Holds a division's id and description, read from a DivisionQryRs root element.
 */
using System.Xml.Serialization;

namespace PriviNia.Partners.Sage100Contractor.Api.Models.FromXml
{
    [XmlRoot("DivisionQryRs")]
    public class Division : IApiQryRq
    {
        public string ObjectID { get; set; }
        public string Desc { get; set; }
    }
}
