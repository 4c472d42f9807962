using PriviNia.Partners.Sage100Contractor.Api.Models.ObjectRefs;
using System.Xml.Serialization;

namespace PriviNia.Partners.Sage100Contractor.Api.Models.ToXml
{
    /// <summary>
    /// Root is DivisionAddRq. It carries only the code in ObjectRef and a description.
    /// </summary>
    [XmlRoot("DivisionAddRq")]
    public class Division : IApiAddRq
    {
        [XmlAttribute("requestID")]
        public string requestID { get; set; } = "1";

        /// <summary>
        /// The division code
        /// (always 2 digit)
        /// </summary>
        public ObjectIDRef ObjectRef { get; set; } = new ObjectIDRef();

        /// <summary>
        /// The divisions description
        /// </summary>
        public string Desc { get; set; }
    }
}
