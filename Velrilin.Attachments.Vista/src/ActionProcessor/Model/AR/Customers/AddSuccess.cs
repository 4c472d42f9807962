/*
 * Holds the JSON body of a successful customer add. MaxLength(15) on SortName is metadata for
 * DataAnnotations validators, and Json.NET does not enforce it when it reads or writes the value.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.ActionProcessor.Model.AR.Customers
{
    public class AddSuccess
    {
        [JsonProperty("CustGroup")]
        public int CustGroup { get; set; }

        [JsonProperty("Customer")]
        public int Customer { get; set; }

        [JsonProperty("SortName")]
        [MaxLength(15)]
        public string SortName { get; set; }

        [JsonProperty("KeyID")]
        public long KeyID { get; set; }
    }
}
