/*
 * Holds a company number plus optional group numbers as a plain property bag with no JsonProperty
 * attributes. Json.NET therefore maps keys by property name, matching them case-insensitively when
 * reading.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.HQ
{
    public class Hqco
    {
        /// <summary>
        /// HQCo is non-nullable, so a missing key leaves 0 and a JSON null fails deserialization.
        /// </summary>
        public int HQCo { get; set; }        
        public int? CustGroup { get; set; }        
        public int? VendorGroup { get; set; }        
        public int? PhaseGroup { get; set; }        
        public int? MatlGroup { get; set; }        
        public int? ContactGroup { get; set; }        
        public int? TaxGroup { get; set; }        
        public int? ShopGroup { get; set; }        
        public int? EMGroup { get; set; }    
    }
}
