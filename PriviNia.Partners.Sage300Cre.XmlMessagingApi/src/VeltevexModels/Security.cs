/*
 * Carries user ID and password credentials as two string attributes.
 */
using System.Xml.Serialization;

namespace PriviNia.Partners.Sage300Cre.XmlMessagingApi.VeltevexModels
{
    public class Security
    {
        [XmlAttribute]
        public string UID { get; set; }

        [XmlAttribute]
        public string Password { get; set; }
    }
}
