/*
 * Describes a message type by its ID and target-flag attributes. Its optional connection, license
 * and security child elements are left out when null.
 */
using System.Xml.Serialization;

namespace PriviNia.Partners.Sage300Cre.XmlMessagingApi.VeltevexModels
{
    public class MessageTypeDescriptor
    {
        [XmlAttribute]
        public string MessageId { get; set; }

        [XmlAttribute]
        public string MustHaveTarget{ get; set; }

        public DataConnection DataConnection { get; set; }

        public LibraryLicense LibraryLicense { get; set; }

        public Security Security { get; set; }
    }
}
