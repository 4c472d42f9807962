/*
 * Describes one credit-note row as a JSON contract for Newtonsoft.Json: each property is bound to
 * a fixed JSON key, nullable and optional text members are left out of the output when null, and
 * MaxLength records the longest text each string may hold.
 */
using System;
using System.ComponentModel.DataAnnotations;
using PriviNia.Core.SchemaTools;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.AR
{
    public class CreditNote
    {
        public CreditNote()
        { }

        [JsonProperty("CustGroup")]
        public int CustGroup{get;set;}

        [JsonProperty("Customer")]
        public int Customer{get;set;}

        [JsonProperty("Seq")]
        public int Seq{get;set;}

        [JsonProperty("Date")]
        public DateTime Date{get;set;}

        /// <summary>
        /// Ignore drops the Contact key from serialized JSON when the value is null. MaxLength only
        /// declares a limit of 30; it does not trim or reject longer text by itself.
        /// </summary>
        [JsonProperty("Contact", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Contact{get;set;}

        [JsonProperty("Followup", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Followup{get;set;}

        [JsonProperty("Invoice", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string Invoice{get;set;}

        [JsonProperty("Resolved")]
        [MaxLength(1)]
        public string Resolved{get;set;}

        [JsonProperty("UserID")]
        [MaxLength(128)]
        public string UserID{get;set;}

        [JsonProperty("Summary", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Summary{get;set;}

        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes{get;set;}

        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchID{get;set;}

        [JsonProperty("CreatedDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? CreatedDate{get;set;}

        /// <summary>
        /// KeyID has no null handling, so it is always written, as 0 when it was never set.
        /// </summary>
        [JsonProperty("KeyID")]
        public long KeyID{get;set;}

        [JsonProperty("ARCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? ARCo{get;set;}
    }
}
