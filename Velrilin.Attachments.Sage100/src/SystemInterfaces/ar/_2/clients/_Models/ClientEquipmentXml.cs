/*
 * Settable model for a piece of client equipment as Json.NET reads or writes it; ObjectRef and
 * Desc are mandatory, and the dates are kept as plain strings.
 */
using Newtonsoft.Json;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.ar._2.clients._Models
{
    public class ClientEquipmentXml
    {
        /// <summary>
        /// Required.Always, here and on Desc, makes Json.NET throw when the value is missing or
        /// null on read, or null on write.
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        public object ObjectRef { get; set; }
        [JsonProperty(Required = Required.Always)]
        public string Desc { get; set; }
        public string Manufacturer { get; set; }
        public string ManufacturerPartNumber { get; set; }
        public string SerialNumber { get; set; }
        public object ServiceLocationRef { get; set; }
        public string SiteLocation { get; set; }
        public string InstalledDate { get; set; }
        public string InServiceDate { get; set; }
        public string WarrantyExpiryDate { get; set; }
        public string LastServiceDate { get; set; }
        public string ServiceCycleTerms { get; set; }
        public string NextServiceDate { get; set; }
        public string UserDefined1 { get; set; }
        public string Memo { get; set; }
    }
}
