/*
 * Reads a response element's error code, description and column from XML, and formats them as one
 * line of text.
 */
using System.Xml.Serialization;

namespace PriviNia.Partners.SeltaZa.Sdx
{
    [XmlRoot("response")]
    public class ServiceResponse
    {
        /// <summary>
        /// A missing error_code element leaves the code null and an empty one gives "", so both
        /// count as success.
        /// </summary>
        public bool IsSuccessful => string.IsNullOrEmpty( ErrorCode );

        [XmlElement("error_code")]
        public string ErrorCode { get; set; }

        [XmlElement("desc")]
        public string ErrorDescription { get; set; }

        [XmlElement("column")]
        public string ErrorColumn { get; set; }

        public override string ToString()
        {
            return "Error Code: " + ErrorCode + ", Error Description: " + ErrorDescription + ", Error Column: " + ErrorColumn;
        }
    }
}
