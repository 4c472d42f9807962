/*
 * A flat vendor record that Json.NET converts to and from JSON, with each property's JsonProperty
 * string fixing its key on the wire, so a C# name such as VendorId or TempYn maps to a key such as
 * "Vendor" or "TempYN". Properties marked NullValueHandling.Ignore are left out of output when
 * null, and an incoming JSON null for them leaves the property unset; properties without that
 * setting always write their key, as null if unset. The MaxLength attributes are DataAnnotations
 * metadata that Json.NET does not check, so an over-length string is written unchanged unless a
 * validator runs on the object. The class holds only properties, with no logic or shared state.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.ActionProcessor.Model
{
    public class Vendor
    {
        /// <summary>
        /// A non-nullable int with no null handling, so an unset value is written as 0 rather than
        /// being left out.
        /// </summary>
        [JsonProperty("VendorGroup")]
        public int VendorGroup { get; set; }

        /// <summary>
        /// The C# name differs from the JSON key "Vendor": renaming the property keeps the wire
        /// format, but changing the attribute string changes the key the other side must send and
        /// read.
        /// </summary>
        [JsonProperty("Vendor")]
        public int VendorId { get; set; }

        /// <summary>
        /// This has no NullValueHandling setting, so a null SortName is written as "SortName": null
        /// instead of being dropped. The 15-character limit applies only when a DataAnnotations
        /// validator checks the object.
        /// </summary>
        [JsonProperty("SortName")]
        [MaxLength(15)]
        public string SortName { get; set; }

        /// <summary>
        /// Ignore means a null Name produces no "Name" key at all; an empty string is not null and
        /// is still written.
        /// </summary>
        [JsonProperty("Name", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string Name { get; set; }

        /// <summary>
        /// A one-character string with no null handling, so it is always present in output, as null
        /// when unset.
        /// </summary>
        [JsonProperty("Type")]
        [MaxLength(1)]
        public string Type { get; set; }

        /// <summary>
        /// Like Type, this key is always written, and a value longer than one character is only
        /// rejected if validation runs.
        /// </summary>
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
        /// Always written, as null if unset, because it has no NullValueHandling setting.
        /// </summary>
        [JsonProperty("Purge")]
        [MaxLength(1)]
        public string Purge { get; set; }

        /// <summary>
        /// A nullable int with Ignore: null is left out, while 0 is still written as 0, so callers
        /// can tell an unset group from a zero one.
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
        /// Non-nullable, so deserializing a payload that lacks "GLCo" leaves 0 here, and
        /// serializing always emits a number.
        /// </summary>
        [JsonProperty("GLCo")]
        public int GlCo { get; set; }

        [JsonProperty("GLAcct", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string GlAcct { get; set; }

        /// <summary>
        /// Always written, as null if unset; the related V1099Type and V1099Box keys below are left
        /// out when null.
        /// </summary>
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

        /// <summary>
        /// No null handling, so an unset value appears as "ActiveYN": null in output.
        /// </summary>
        [JsonProperty("ActiveYN")]
        [MaxLength(1)]
        public string ActiveYn { get; set; }

        [JsonProperty("EFT")]
        [MaxLength(1)]
        public string Eft { get; set; }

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
        /// A nullable DateTime with Ignore, so the key is left out when no date is set.
        /// </summary>
        [JsonProperty("LastInvDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? LastInvDate { get; set; }

        [JsonProperty("AuditYN")]
        [MaxLength(1)]
        public string AuditYn { get; set; }

        /// <summary>
        /// The only string property here without a MaxLength, so no length limit is declared for
        /// it; a null value is left out of output.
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
        /// A nullable Guid with Ignore: null is left out, and a set value is written as a Guid
        /// string.
        /// </summary>
        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }

        [JsonProperty("OverrideMinAmtYN")]
        [MaxLength(1)]
        public string OverrideMinAmtYn { get; set; }

        [JsonProperty("MasterVendor", NullValueHandling = NullValueHandling.Ignore)]
        public int? MasterVendor { get; set; }

        /// <summary>
        /// Non-nullable with no null handling, so it is always written and is 0 when never
        /// assigned.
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
        /// Limited to 9 characters by MaxLength; the serializer neither truncates nor rejects
        /// longer input, so any limit check depends on validation.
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

        [JsonProperty("ICLastRptDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? IcLastRptDate { get; set; }

        [JsonProperty("UpdatePMYN")]
        [MaxLength(1)]
        public string UpdatePmyn { get; set; }

        /// <summary>
        /// Non-nullable, so a new Vendor serializes with "KeyID": 0 unless a value is assigned.
        /// </summary>
        [JsonProperty("KeyID")]
        public int KeyId { get; set; }

        /// <summary>
        /// Limited to two characters and left out when null; POCountry and ICCountry below follow
        /// the same rules.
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

        /// <summary>
        /// The C# name and the key differ in casing; the attribute string sets the exact key
        /// written.
        /// </summary>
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
        /// A one-character string with no null handling, so it is always written, as null if unset.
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

        /// <summary>
        /// A nullable int with Ignore, so null is left out of output and 0 is written as 0.
        /// </summary>
        [JsonProperty("CMAcct", NullValueHandling = NullValueHandling.Ignore)]
        public int? CmAcct { get; set; }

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
        /// Always written, as null when unset, while the two fields after it are left out when
        /// null.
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
        /// A one-character string with no null handling, so it is always written, even when null.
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
        /// A nullable int with Ignore: when null, the output ends without an "OnCostCostType" key.
        /// </summary>
        [JsonProperty("OnCostCostType", NullValueHandling = NullValueHandling.Ignore)]
        public int? OnCostCostType { get; set; }
    }
}
