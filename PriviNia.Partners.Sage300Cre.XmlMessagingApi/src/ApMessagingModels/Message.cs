/*
 * Root element of an outgoing message. Its single Post child carries the request.
 */
using System.Xml.Serialization;

namespace PriviNia.Partners.Sage300Cre.XmlMessagingApi.ApMessagingModels
{
    public class Message
    {
        public Post Post { get; set; }
    }
}
