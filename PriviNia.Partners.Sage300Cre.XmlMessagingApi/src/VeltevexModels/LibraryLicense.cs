/*
 * Maps a license element with name and ID attributes, both kept as text.
 */
using System.Xml.Serialization;

namespace PriviNia.Partners.Sage300Cre.XmlMessagingApi.VeltevexModels
{
    public class LibraryLicense
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string ID { get; set; }
    }
}
