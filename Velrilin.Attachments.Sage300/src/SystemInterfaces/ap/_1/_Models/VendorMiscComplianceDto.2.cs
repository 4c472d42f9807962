/*
 * Typed form of one APM_MASTER__VENDOR_MISC_COMPLIANCE row. VendorMiscComplianceDataReader reads
 * rows as JObjects, and ChangeVendorMiscComplianceHandler merges an action's input into such a row
 * and turns it into this class with ToObject. Every JSON name equals its C# name, so merged
 * property names bind straight onto these members. All properties use NullValueHandling.Ignore, so
 * a null in the merged row leaves a bool false, a DateTime at DateTime.MinValue and a string null.
 */
using System;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.ap._1._Models
{
    public class VendorMiscComplianceDto
    {
        /// <summary>
        /// This key is used in the reader's where clause and in the cache key id/{value}. It is a
        /// long, so the action's __key value must fit a 64-bit integer.
        /// </summary>
        [JsonProperty("Vendor_Misc_Compliance_Id", NullValueHandling = NullValueHandling.Ignore)]
        public long Vendor_Misc_Compliance_Id { get; set; }
        /// <summary>
        /// The change handler blacklists Vendor, Received_By, Operator_Stamp and
        /// Vndr_Misc_Cmplnc_Fil_Lnks, so these never appear in its set of changed property names.
        /// </summary>
        [JsonProperty("Vendor", NullValueHandling = NullValueHandling.Ignore)]
        public string Vendor { get; set; }
        [JsonProperty("Required", NullValueHandling = NullValueHandling.Ignore)]
        public bool Required { get; set; }
        [JsonProperty("Received", NullValueHandling = NullValueHandling.Ignore)]
        public bool Received { get; set; }
        [JsonProperty("Received_By", NullValueHandling = NullValueHandling.Ignore)]
        public string Received_By { get; set; }
        [JsonProperty("Override", NullValueHandling = NullValueHandling.Ignore)]
        public bool Override { get; set; }
        [JsonProperty("Required_On_Job", NullValueHandling = NullValueHandling.Ignore)]
        public bool Required_On_Job { get; set; }
        [JsonProperty("Req_For_Final_Compliance", NullValueHandling = NullValueHandling.Ignore)]
        public bool Req_For_Final_Compliance { get; set; }
        [JsonProperty("Certificate_Number", NullValueHandling = NullValueHandling.Ignore)]
        public string Certificate_Number { get; set; }
        [JsonProperty("Misc_Compl_Type", NullValueHandling = NullValueHandling.Ignore)]
        public string Misc_Compl_Type { get; set; }
        [JsonProperty("Jurisdiction", NullValueHandling = NullValueHandling.Ignore)]
        public string Jurisdiction { get; set; }
        /// <summary>
        /// The three dates have no ordering check here, so a Date_Expired earlier than
        /// Effective_Date deserializes without error.
        /// </summary>
        [JsonProperty("Effective_Date", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Effective_Date { get; set; }
        [JsonProperty("Date_Received", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Date_Received { get; set; }
        [JsonProperty("Date_Expired", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Date_Expired { get; set; }
        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore)]
        public string Description { get; set; }
        [JsonProperty("Operator_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public string Operator_Stamp { get; set; }
        [JsonProperty("Date_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime Date_Stamp { get; set; }
        [JsonProperty("Time_Stamp", NullValueHandling = NullValueHandling.Ignore)]
        public TimeSpan Time_Stamp { get; set; }
        [JsonProperty("Row_ID", NullValueHandling = NullValueHandling.Ignore)]
        public string Row_ID { get; set; }
        [JsonProperty("Row_Version", NullValueHandling = NullValueHandling.Ignore)]
        public string Row_Version { get; set; }
        [JsonProperty("Vendor_Misc_Complnce_Nots", NullValueHandling = NullValueHandling.Ignore)]
        public string Vendor_Misc_Complnce_Nots { get; set; }
        [JsonProperty("Vndr_Misc_Cmplnc_Fil_Lnks", NullValueHandling = NullValueHandling.Ignore)]
        public string Vndr_Misc_Cmplnc_Fil_Lnks { get; set; }
    }
}
