/*
 * Turns an XML string into an instance of T with XmlSerializer, and returns null for null or empty
 * input instead of throwing.
 */
using System;
using System.Xml.Serialization; 

namespace PriviNia.Partners.SeltaZa.Sdx
{
    public static class XmlDeserializer
    {
        public static T Deserialize<T>(string data) where T : class, new()
        {
            if (String.IsNullOrEmpty(data))
                return default(T);

            XmlSerializer serializer = new XmlSerializer(typeof(T));

            using (var reader = new System.IO.StringReader(data))
            {
                return (T)serializer.Deserialize(reader);
            }
        }
    }
}
