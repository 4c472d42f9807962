/*
 * Deserialization target for a MessageResponse element. It reads the target and status attributes,
 * and the ReturnParams and Errors wrapper elements whose ReturnParam and Error children fill the
 * lists.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace PriviNia.Partners.Sage300Cre.XmlMessagingApi.ApMessagingModels
{
    [XmlRoot(ElementName = "MessageResponse")]
    public class PostMessageResponse
    {
        [XmlAttribute]
        public string TargetId { get; set; }

        /// <summary>
        /// IsSuccessful compares this with the exact text "succeeded".
        /// </summary>
        [XmlAttribute]
        public string Status { get; set; }

        [XmlArray]
        [XmlArrayItem(ElementName = "ReturnParam", Type = typeof(ReturnParam))]
        public List<ReturnParam> ReturnParams { get; set; }

        [XmlArray]
        [XmlArrayItem(ElementName = "Error", Type = typeof(Error))]
        public List<Error> Errors { get; set; }
    }
}
