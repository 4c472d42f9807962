/*
 * Holds one vendor record as a flat property bag that Json.NET reads and writes. Each property's
 * JSON key is set by JsonProperty, so the C# names can differ in casing or wording from the keys
 * on the wire. The class has no methods or shared state, and all behavior comes from attributes.
 * Keys marked NullValueHandling.Ignore are left out of the output when null, and a null in the
 * input leaves the property at its default. Keys without that setting are always written.
 * MaxLength is not applied by Json.NET and only matters where DataAnnotations validation, or some
 * other reader of the attribute, runs.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.AP
{
    /// <summary>
    /// Plain mutable class with an implicit parameterless constructor, so Json.NET can create it
    /// and set each property by key. Under default serializer settings, unknown input keys are
    /// skipped. A key absent from the input leaves its property at the default: 0 for int, and null
    /// for strings and nullable types.
    /// </summary>
    public class Vendor
    {
        /// <summary>
        /// This is a non-nullable int without Ignore, so a JSON null here makes deserialization
        /// throw and a missing key yields 0. The same holds for VendorId, GlCo, ApRefUnqOvr and
        /// KeyId below.
        /// </summary>
        [JsonProperty("VendorGroup")]    
        public int VendorGroup { get; set; }        
        
        /// <summary>
        /// The wire key is "Vendor", but C# forbids a member named like its enclosing class, so the
        /// value is exposed as VendorId. The attribute is what keeps the key unchanged if either
        /// name is edited.
        /// </summary>
        [JsonProperty("Vendor")]    
        public int VendorId { get; set; }        
        
        /// <summary>
        /// SortName has no NullValueHandling, so a null value is written as an explicit JSON null
        /// instead of being omitted. The same applies to the other strings without Ignore, such as
        /// Type, TempYn, Purge, ActiveYn, Eft and PayMethod.
        /// </summary>
        [JsonProperty("SortName")]    
        [MaxLength(15)]    
        public string SortName { get; set; }        
        
        /// <summary>
        /// The 60 limit is not applied by Json.NET: a 61-character Name still round-trips
        /// unchanged. Only a DataAnnotations check, such as Validator.TryValidateObject with all
        /// properties validated, would report it.
        /// </summary>
        [JsonProperty("Name", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(60)]    
        public string Name { get; set; }        
        
        /// <summary>
        /// Every MaxLength(1) string, including the keys ending in YN, holds at most one character.
        /// Nothing in the class restricts which character that is.
        /// </summary>
        [JsonProperty("Type")]    
        [MaxLength(1)]    
        public string Type { get; set; }        
        
        [JsonProperty("TempYN")]    
        [MaxLength(1)]    
        public string TempYn { get; set; }        
        
        [JsonProperty("Contact", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(30)]    
        public string Contact { get; set; }        
        
        [JsonProperty("Phone", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(20)]    
        public string Phone { get; set; }        
        
        [JsonProperty("Fax", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(20)]    
        public string Fax { get; set; }        
        
        [JsonProperty("EMail", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(60)]    
        public string EMail { get; set; }        
        
        /// <summary>
        /// Without this attribute, serialization would write "Url" rather than "URL". Reading would
        /// still match, because Json.NET compares input keys case-insensitively, but the output key
        /// would change. The same applies to every property whose C# casing differs from its key,
        /// such as GlCo, Iatyn and AuVendorEftyn.
        /// </summary>
        [JsonProperty("URL", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(60)]    
        public string Url { get; set; }        
        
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
        
        /// <summary>
        /// The PO-prefixed block repeats the primary address limits (60, 30, 4, 12, 60) under
        /// separate keys. The two blocks are independent, and nothing here copies or checks one
        /// against the other.
        /// </summary>
        [JsonProperty("POAddress", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(60)]    
        public string PoAddress { get; set; }        
        
        [JsonProperty("POCity", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(30)]    
        public string PoCity { get; set; }        
        
        [JsonProperty("POState", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(4)]    
        public string PoState { get; set; }        
        
        [JsonProperty("POZip", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(12)]    
        public string PoZip { get; set; }        
        
        [JsonProperty("POAddress2", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(60)]    
        public string PoAddress2 { get; set; }        
        
        /// <summary>
        /// Purge has no Ignore, so like the other single-character flags without it, a null is
        /// written as an explicit JSON null.
        /// </summary>
        [JsonProperty("Purge")]    
        [MaxLength(1)]    
        public string Purge { get; set; }        
        
        /// <summary>
        /// For a nullable int with Ignore, a null value is dropped from output, and both an absent
        /// key and a JSON null read back as null. The serialized form therefore cannot tell the two
        /// apart.
        /// </summary>
        [JsonProperty("CustGroup", NullValueHandling = NullValueHandling.Ignore)]    
        public int? CustGroup { get; set; }        
        
        [JsonProperty("Customer", NullValueHandling = NullValueHandling.Ignore)]    
        public int? Customer { get; set; }        
        
        [JsonProperty("TaxGroup", NullValueHandling = NullValueHandling.Ignore)]    
        public int? TaxGroup { get; set; }        
        
        [JsonProperty("TaxCode", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(10)]    
        public string TaxCode { get; set; }        
        
        [JsonProperty("PayTerms", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(10)]    
        public string PayTerms { get; set; }        
        
        /// <summary>
        /// GlCo is a non-nullable int, unlike the nullable CustGroup and TaxGroup around it, so it
        /// is always written and reads as 0 when the key is missing.
        /// </summary>
        [JsonProperty("GLCo")]    
        public int GlCo { get; set; }        
        
        [JsonProperty("GLAcct", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(20)]    
        public string GlAcct { get; set; }        
        
        [JsonProperty("V1099YN")]    
        [MaxLength(1)]    
        public string V1099Yn { get; set; }        
        
        [JsonProperty("V1099Type", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(10)]    
        public string V1099Type { get; set; }        
        
        [JsonProperty("V1099Box", NullValueHandling = NullValueHandling.Ignore)]    
        public int? V1099Box { get; set; }        
        
        [JsonProperty("TaxId", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(12)]    
        public string TaxId { get; set; }        
        
        [JsonProperty("Prop", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(30)]    
        public string Prop { get; set; }        
        
        [JsonProperty("ActiveYN")]    
        [MaxLength(1)]    
        public string ActiveYn { get; set; }        
        
        [JsonProperty("EFT")]    
        [MaxLength(1)]    
        public string Eft { get; set; }        
        
        /// <summary>
        /// RoutingId allows 34 characters and BankAcct 35. These are separate limits, so a
        /// 35-character value passes validation for BankAcct but not for RoutingId.
        /// </summary>
        [JsonProperty("RoutingId", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(34)]    
        public string RoutingId { get; set; }        
        
        [JsonProperty("BankAcct", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(35)]    
        public string BankAcct { get; set; }        
        
        [JsonProperty("AcctType", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(1)]    
        public string AcctType { get; set; }        
        
        /// <summary>
        /// Json.NET parses DateTime? values from its supported date formats, such as ISO 8601
        /// strings. Because of Ignore, a null date is omitted on write.
        /// </summary>
        [JsonProperty("LastInvDate", NullValueHandling = NullValueHandling.Ignore)]    
        public DateTime? LastInvDate { get; set; }        
        
        [JsonProperty("AuditYN")]    
        [MaxLength(1)]    
        public string AuditYn { get; set; }        
        
        /// <summary>
        /// Notes is the only string in the class with no MaxLength, so validation puts no length
        /// bound on it.
        /// </summary>
        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]    
        public string Notes { get; set; }        
        
        [JsonProperty("AddnlInfo", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(60)]    
        public string AddnlInfo { get; set; }        
        
        [JsonProperty("AddendaTypeId", NullValueHandling = NullValueHandling.Ignore)]    
        public int? AddendaTypeId { get; set; }        
        
        [JsonProperty("Reviewer", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(3)]    
        public string Reviewer { get; set; }        
        
        [JsonProperty("SeparatePayInvYN")]    
        [MaxLength(1)]    
        public string SeparatePayInvYn { get; set; }        
        
        /// <summary>
        /// This is read from a JSON string that Json.NET converts to Guid, and a string not in a
        /// Guid format makes deserialization fail. When null, the key is omitted on write.
        /// </summary>
        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]    
        public Guid? UniqueAttchId { get; set; }        
        
        [JsonProperty("OverrideMinAmtYN")]    
        [MaxLength(1)]    
        public string OverrideMinAmtYn { get; set; }        
        
        [JsonProperty("MasterVendor", NullValueHandling = NullValueHandling.Ignore)]    
        public int? MasterVendor { get; set; }        
        
        /// <summary>
        /// ApRefUnqOvr is a non-nullable int with no Ignore, so it is written even when 0.
        /// </summary>
        [JsonProperty("APRefUnqOvr")]    
        public int ApRefUnqOvr { get; set; }        
        
        [JsonProperty("ICFirstName", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(28)]    
        public string IcFirstName { get; set; }        
        
        [JsonProperty("ICMInitial", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(1)]    
        public string IcmInitial { get; set; }        
        
        [JsonProperty("ICLastName", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(40)]    
        public string IcLastName { get; set; }        
        
        /// <summary>
        /// Kept as a string, so leading zeros survive. A 9-digit value fits, while an 11-character
        /// value containing separators exceeds the MaxLength of 9.
        /// </summary>
        [JsonProperty("ICSocSecNbr", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(9)]    
        public string IcSocSecNbr { get; set; }        
        
        [JsonProperty("ICStreetNbr", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(5)]    
        public string IcStreetNbr { get; set; }        
        
        [JsonProperty("ICStreetName", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(40)]    
        public string IcStreetName { get; set; }        
        
        [JsonProperty("ICAptNbr", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(4)]    
        public string IcAptNbr { get; set; }        
        
        [JsonProperty("ICCity", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(40)]    
        public string IcCity { get; set; }        
        
        [JsonProperty("ICState", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(4)]    
        public string IcState { get; set; }        
        
        [JsonProperty("ICZip", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(12)]    
        public string IcZip { get; set; }        
        
        /// <summary>
        /// This nullable date follows the same rules as LastInvDate: it is omitted when null and
        /// left null when the key is absent.
        /// </summary>
        [JsonProperty("ICLastRptDate", NullValueHandling = NullValueHandling.Ignore)]    
        public DateTime? IcLastRptDate { get; set; }        
        
        [JsonProperty("UpdatePMYN")]    
        [MaxLength(1)]    
        public string UpdatePmyn { get; set; }        
        
        /// <summary>
        /// KeyId is a non-nullable int, so a record read without this key gets 0, the same as an
        /// explicit 0.
        /// </summary>
        [JsonProperty("KeyID")]    
        public int KeyId { get; set; }        
        
        /// <summary>
        /// Country, PoCountry and IcCountry allow two characters, while BranchCountryCode below
        /// allows three. The limits are set per property, not shared.
        /// </summary>
        [JsonProperty("Country", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(2)]    
        public string Country { get; set; }        
        
        [JsonProperty("POCountry", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(2)]    
        public string PoCountry { get; set; }        
        
        [JsonProperty("ICCountry", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(2)]    
        public string IcCountry { get; set; }        
        
        [JsonProperty("AddRevToAllLinesYN")]    
        [MaxLength(1)]    
        public string AddRevToAllLinesYn { get; set; }        
        
        [JsonProperty("AUVendorEFTYN")]    
        [MaxLength(1)]    
        public string AuVendorEftyn { get; set; }        
        
        [JsonProperty("AUVendorAccountNumber", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(9)]    
        public string AuVendorAccountNumber { get; set; }        
        
        [JsonProperty("AUVendorBSB", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(6)]    
        public string AuVendorBsb { get; set; }        
        
        [JsonProperty("AUVendorReference", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(18)]    
        public string AuVendorReference { get; set; }        
        
        [JsonProperty("PayInfoDelivMthd", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(1)]    
        public string PayInfoDelivMthd { get; set; }        
        
        /// <summary>
        /// This is a single-character flag written even when null, as with the other flags lacking
        /// Ignore.
        /// </summary>
        [JsonProperty("IATYN")]    
        [MaxLength(1)]    
        public string Iatyn { get; set; }        
        
        [JsonProperty("ISODestinationCountryCode", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(2)]    
        public string IsoDestinationCountryCode { get; set; }        
        
        [JsonProperty("RDFIBankName", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(35)]    
        public string RdfiBankName { get; set; }        
        
        [JsonProperty("BranchCountryCode", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(3)]    
        public string BranchCountryCode { get; set; }        
        
        [JsonProperty("RDFIIdentNbrQualifier", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(2)]    
        public string RdfiIdentNbrQualifier { get; set; }        
        
        [JsonProperty("GatewayOperatorRDFIIdent", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(8)]    
        public string GatewayOperatorRdfiIdent { get; set; }        
        
        [JsonProperty("CMAcct", NullValueHandling = NullValueHandling.Ignore)]    
        public int? CmAcct { get; set; }        
        
        /// <summary>
        /// Each T5 name field has its own limit (12, 1, 20), which is narrower than the 28 and 40
        /// used for the IC name fields.
        /// </summary>
        [JsonProperty("T5FirstName", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(12)]    
        public string T5FirstName { get; set; }        
        
        [JsonProperty("T5MiddleInit", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(1)]    
        public string T5MiddleInit { get; set; }        
        
        [JsonProperty("T5LastName", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(20)]    
        public string T5LastName { get; set; }        
        
        [JsonProperty("T5SocInsNbr", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(9)]    
        public string T5SocInsNbr { get; set; }        
        
        [JsonProperty("T5BusinessNbr", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(15)]    
        public string T5BusinessNbr { get; set; }        
        
        [JsonProperty("T5BusTypeCode", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(1)]    
        public string T5BusTypeCode { get; set; }        
        
        [JsonProperty("T5PartnerFIN", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(9)]    
        public string T5PartnerFin { get; set; }        
        
        [JsonProperty("AusBusNbr", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(20)]    
        public string AusBusNbr { get; set; }        
        
        [JsonProperty("AusCorpNbr", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(20)]    
        public string AusCorpNbr { get; set; }        
        
        /// <summary>
        /// CaSubjToWc has no Ignore, so it is written as JSON null when unset. The other
        /// CA-prefixed fields beside it are omitted instead.
        /// </summary>
        [JsonProperty("CASubjToWC")]    
        [MaxLength(1)]    
        public string CaSubjToWc { get; set; }        
        
        [JsonProperty("CAClearanceCert", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(20)]    
        public string CaClearanceCert { get; set; }        
        
        [JsonProperty("CACertEffectiveDate", NullValueHandling = NullValueHandling.Ignore)]    
        public DateTime? CaCertEffectiveDate { get; set; }        
        
        [JsonProperty("PayControl", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(10)]    
        public string PayControl { get; set; }        
        
        [JsonProperty("V1099AddressSeq", NullValueHandling = NullValueHandling.Ignore)]    
        public int? V1099AddressSeq { get; set; }        
        
        /// <summary>
        /// PayMethod is a single-character string without Ignore, so it is always present in
        /// output.
        /// </summary>
        [JsonProperty("PayMethod")]    
        [MaxLength(1)]    
        public string PayMethod { get; set; }        
        
        [JsonProperty("SubjToOnCostYN")]    
        [MaxLength(1)]    
        public string SubjToOnCostYn { get; set; }        
        
        [JsonProperty("CSEmail", NullValueHandling = NullValueHandling.Ignore)]    
        [MaxLength(60)]    
        public string CsEmail { get; set; }        
        
        /// <summary>
        /// The class has no cross-field checks. For example, a record with Customer set and
        /// CustGroup null is accepted and serialized as it is.
        /// </summary>
        [JsonProperty("OnCostCostType", NullValueHandling = NullValueHandling.Ignore)]    
        public int? OnCostCostType { get; set; }    
    }
}
