/*
 * Maps one receivable type and its GL account strings to and from JSON via Newtonsoft.Json. The C#
 * names use mixed casing, such as GlArAcct, while the attributes keep each key's exact spelling.
 * The JSON names, not the property names, therefore define the wire format.
 */
using System;
using System.ComponentModel.DataAnnotations;
using PriviNia.Core.SchemaTools;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.AR
{
    public class ReceivableType
    {
        public ReceivableType()
        { }

        /// <summary>
        /// ArCo and GlCo are non-nullable ints, written even when 0.
        /// </summary>
        [JsonProperty("ARCo")]
        public int ArCo { get; set; }

        [JsonProperty("RecType")]
        public int RecType{get;set;}

        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Description{get;set;}

        [JsonProperty("Abbrev", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(5)]
        public string Abbrev{get;set;}

        [JsonProperty("GLCo")]
        public int GlCo{get;set;}

        /// <summary>
        /// GlArAcct is the only account string without Ignore, so a null value is written as JSON
        /// null; the other seven account strings are omitted when null. All eight share a
        /// 20-character limit.
        /// </summary>
        [JsonProperty("GLARAcct")]
        [MaxLength(20)]
        public string GlArAcct{get;set;}

        [JsonProperty("GLRevAcct", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string GlRevAcct{get;set;}

        [JsonProperty("GLRetainAcct", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string GlRetainAcct{get;set;}

        [JsonProperty("GLDiscountAcct", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string GlDiscountAcct{get;set;}

        [JsonProperty("GLWriteOffAcct", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string GlWriteOffAcct{get;set;}

        [JsonProperty("GLFinChgAcct", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string GlFinChgAcct{get;set;}

        [JsonProperty("GLFCWriteOffAcct", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string GlFcWriteOffAcct{get;set;}

        [JsonProperty("GLARFCRecvAcct", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string GlArFcRecvAcct{get;set;}

        /// <summary>
        /// UniqueAttchId keeps the JSON key UniqueAttchID even though its C# casing differs.
        /// </summary>
        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId{get;set;}

        [JsonProperty("KeyID")]
        public long KeyId{get;set;}
    }
}
