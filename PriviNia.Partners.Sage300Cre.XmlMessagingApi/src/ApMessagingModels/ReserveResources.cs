/*
 * Carries only the CreateEntries attribute, kept as text that is not checked here.
 */
using System.Xml.Serialization;

namespace PriviNia.Partners.Sage300Cre.XmlMessagingApi.ApMessagingModels
{
    public class ReserveResources
    {
        [XmlAttribute]
        public string CreateEntries { get; set; }
    }
}
