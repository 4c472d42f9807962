/*
 * Json.NET models for a company parameters record and the process rows nested inside it. Each
 * property is bound to the JSON key named in its JsonProperty attribute. CompanyParameters holds
 * its CompanyProcess rows in an array read from and written to the "CompanyProcesses" key.
 * Properties marked NullValueHandling.Ignore are left out of the output when null, and are left
 * unset when the input holds null. The others, such as the Audit flags and DefaultCountry, are
 * written as an explicit JSON null. The MaxLength attributes are not applied by Json.NET itself
 * and only take effect where DataAnnotations validation runs.
 */
using System;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.HQ
{
    public class CompanyParameters
    {
        /// <summary>
        /// HQCo is a non-nullable int, so a missing key leaves it at 0, and a JSON null makes
        /// Json.NET throw during deserialization.
        /// </summary>
        [JsonProperty("HQCo")]
        public int HQCo { get; set; }

        [JsonProperty("Name", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string Name { get; set; }

        [JsonProperty("Address", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string Address { get; set; }

        [JsonProperty("City", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string City { get; set; }

        [JsonProperty("State", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string State { get; set; }

        [JsonProperty("Zip", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(12)]
        public string Zip { get; set; }

        [JsonProperty("Address2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string Address2 { get; set; }

        [JsonProperty("FedTaxId", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string FedTaxId { get; set; }

        [JsonProperty("Phone", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Phone { get; set; }

        [JsonProperty("Fax", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Fax { get; set; }

        /// <summary>
        /// The group, vendor and customer numbers from here to Customer are nullable. An absent
        /// value therefore stays null instead of becoming 0, and it is dropped from the output.
        /// </summary>
        [JsonProperty("VendorGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? VendorGroup { get; set; }

        [JsonProperty("MatlGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? MatlGroup { get; set; }

        [JsonProperty("PhaseGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? PhaseGroup { get; set; }

        [JsonProperty("CustGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? CustGroup { get; set; }

        [JsonProperty("TaxGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? TaxGroup { get; set; }

        [JsonProperty("EMGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? EMGroup { get; set; }

        [JsonProperty("Vendor", NullValueHandling = NullValueHandling.Ignore)]
        public int? Vendor { get; set; }

        [JsonProperty("Customer", NullValueHandling = NullValueHandling.Ignore)]
        public int? Customer { get; set; }

        /// <summary>
        /// The Audit flags have no NullValueHandling, so an unset flag is serialized as JSON null
        /// rather than omitted. MaxLength(1) bounds each flag to a single character.
        /// </summary>
        [JsonProperty("AuditCoParams")]
        [MaxLength(1)]
        public string AuditCoParams { get; set; }

        [JsonProperty("AuditTax")]
        [MaxLength(1)]
        public string AuditTax { get; set; }

        [JsonProperty("AuditMatl")]
        [MaxLength(1)]
        public string AuditMatl { get; set; }

        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }

        /// <summary>
        /// The property name ends in Id, but the JSON key stays UniqueAttchID. Renaming the
        /// property is harmless as long as the attribute string is kept.
        /// </summary>
        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }

        [JsonProperty("ShopGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? ShopGroup { get; set; }

        [JsonProperty("STEmpId", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string STEmpId { get; set; }

        [JsonProperty("MenuImage", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(256)]
        public string MenuImage { get; set; }

        /// <summary>
        /// KeyID is non-nullable and always serialized, as 0 when never assigned.
        /// </summary>
        [JsonProperty("KeyID")]
        public int KeyID { get; set; }

        [JsonProperty("Country", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(2)]
        public string Country { get; set; }

        [JsonProperty("DefaultCountry")]
        [MaxLength(2)]
        public string DefaultCountry { get; set; }

        /// <summary>
        /// ReportDateFormat is a plain int with no null handling, so an unset value goes out as 0.
        /// </summary>
        [JsonProperty("ReportDateFormat")]
        public int ReportDateFormat { get; set; }

        [JsonProperty("ContactGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? ContactGroup { get; set; }

        [JsonProperty("AuditContact")]
        [MaxLength(1)]
        public string AuditContact { get; set; }

        [JsonProperty("QuebecEmployerID", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string QuebecEmployerID { get; set; }
    
        /// <summary>
        /// The JSON key CompanyProcesses maps to the property Process. With no NullValueHandling, a
        /// null array is written as JSON null, and an absent key leaves the property null, so code
        /// that loops over it must check for null first.
        /// </summary>
        [JsonProperty("CompanyProcesses")]
        public CompanyProcess[] Process { get; set; }
    }

    /// <summary>
    /// Represents one row of the CompanyProcesses array. It carries its own HQCo, so a row names
    /// its company even when read apart from its parent.
    /// </summary>
    public class CompanyProcess
    {
        [JsonProperty("Mod")]
        [MaxLength(2)]
        public string Mod { get; set; }

        [JsonProperty("HQCo")]
        public int HQCo { get; set; }

        [JsonProperty("DocType", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string DocType { get; set; }

        [JsonProperty("Process")]
        [MaxLength(20)]
        public string Process { get; set; }

        /// <summary>
        /// Active is a one-character string rather than a bool, so whatever flag text the payload
        /// holds passes through unchanged.
        /// </summary>
        [JsonProperty("Active")]
        [MaxLength(1)]
        public string Active { get; set; }

        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }

        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }

        [JsonProperty("KeyID")]
        public int KeyID { get; set; }
    }
}
