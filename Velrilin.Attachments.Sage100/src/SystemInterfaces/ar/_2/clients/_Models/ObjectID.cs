using Newtonsoft.Json;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.ar._2.clients._Models
{
    /// <summary>
    /// A reference to another record. It serializes as {"ObjectID": value}, which becomes
    /// &lt;XxxRef&gt;&lt;ObjectID&gt;value&lt;/ObjectID&gt;&lt;/XxxRef&gt; in the MBXML request; a null value gives an
    /// empty element that the client handlers drop before sending.
    /// </summary>
    public class ObjectID<T>
    {
        public ObjectID(T objectId)
        {
            Value = objectId;
        }

        [JsonProperty("ObjectID")]
        public T Value { get; set; }
    }
}
