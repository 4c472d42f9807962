/*
 * Maps one customer record to and from JSON with Newtonsoft.Json. Each property carries its JSON
 * key explicitly, so a C# name can differ from its key, as Cust does. Members marked
 * NullValueHandling.Ignore are left out of output when null. Value-type members without that
 * setting are always written, as 0 or DateTime.MinValue when never set. Decimal amounts pass
 * through DecimalConverter in both directions.
 */
using System;
using System.ComponentModel.DataAnnotations;
using PriviNia.Core.SchemaTools;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.AR
{
    public class Customer//attrs tagged with [MaxLength()] indicate varchar columns, so we will match their sizes to prevent possible overflow errors  
    {
        /// <summary>
        /// A public parameterless constructor lets the serializer create the object before it fills
        /// properties from JSON keys; members missing from the input keep their type defaults.
        /// </summary>
        public Customer()
        { }

       [JsonProperty("CustGroup")]
        public int CustGroup { get; set; }

        /// <summary>
        /// A C# member cannot share its enclosing type's name, so the JSON key Customer is bound to
        /// Cust. Changing the attribute string would change the wire format.
        /// </summary>
        [JsonProperty("Customer")]
        public int Cust { get; set; }

        [JsonProperty("Name", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string Name { get; set; }

        /// <summary>
        /// SortName has no NullValueHandling.Ignore, so a null value is written as an explicit JSON
        /// null rather than dropped.
        /// </summary>
        [JsonProperty("SortName")]
        [MaxLength(15)]
        public string SortName { get; set; }

        /// <summary>
        /// Length 1 limits this string to a single character; the other one-character members below
        /// declare the same limit.
        /// </summary>
        [JsonProperty("TempYN")]
        [MaxLength(1)]
        public string TempYN { get; set; }

        [JsonProperty("Phone", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Phone { get; set; }

        [JsonProperty("Fax", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string Fax { get; set; }

        [JsonProperty("EMail", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string EMail{get;set;}

        [JsonProperty("URL", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string URL{get;set;}

        [JsonProperty("Contact", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string Contact{get;set;}

        [JsonProperty("ContactExt", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string ContactExt{get;set;}

        [JsonProperty("Address", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string Address{get;set;}

        [JsonProperty("City", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string City{get;set;}

        /// <summary>
        /// State and BillState allow 4 characters and Country and BillCountry allow 2, tighter
        /// limits than the other address parts.
        /// </summary>
        [JsonProperty("State", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string State{get;set;}

        [JsonProperty("Zip", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(12)]
        public string Zip{get;set;}

        [JsonProperty("Address2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string Address2{get;set;}

        [JsonProperty("BillAddress", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string BillAddress{get;set;}

        [JsonProperty("BillCity", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(30)]
        public string BillCity{get;set;}

        [JsonProperty("BillState", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(4)]
        public string BillState{get;set;}

        [JsonProperty("BillZip", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(12)]
        public string BillZip{get;set;}

        [JsonProperty("BillAddress2", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(60)]
        public string BillAddress2{get;set;}

        [JsonProperty("Status")]
        [MaxLength(1)]
        public string Status{get;set;}

        /// <summary>
        /// This is a nullable int with Ignore: it is absent from output when null, and if the key
        /// is missing from the input it stays null rather than becoming 0.
        /// </summary>
        [JsonProperty("RecType", NullValueHandling = NullValueHandling.Ignore)]
        public int? RecType{get;set;}

        [JsonProperty("PayTerms", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string PayTerms{get;set;}

        [JsonProperty("TaxGroup", NullValueHandling = NullValueHandling.Ignore)]
        public int? TaxGroup{get;set;}

        [JsonProperty("TaxCode", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string TaxCode{get;set;}

        /// <summary>
        /// DecimalConverter handles this value when reading and when writing; CreditLimit, FCPct
        /// and MarkupDiscPct are the three converted decimals in this class.
        /// </summary>
        [JsonProperty("CreditLimit")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal CreditLimit{get;set;}

        [JsonProperty("SelPurge")]
        [MaxLength(1)]
        public string SelPurge{get;set;}

        [JsonProperty("StmntPrint")]
        [MaxLength(1)]
        public string StmntPrint{get;set;}

        [JsonProperty("StmtType")]
        [MaxLength(1)]
        public string StmtType{get;set;}

        [JsonProperty("FCType")]
        [MaxLength(1)]
        public string FCType{get;set;}

        [JsonProperty("FCPct")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal FCPct{get;set;}

        [JsonProperty("MarkupDiscPct")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal MarkupDiscPct{get;set;}

        /// <summary>
        /// DateOpened is nullable, so an unknown opening date is omitted instead of being written
        /// as DateTime.MinValue.
        /// </summary>
        [JsonProperty("DateOpened", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DateOpened{get;set;}

        [JsonProperty("MiscDistCode", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string MiscDistCode{get;set;}

        /// <summary>
        /// Notes has no MaxLength, so no length limit is declared for it.
        /// </summary>
        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }

        [JsonProperty("PriceTemplate", NullValueHandling = NullValueHandling.Ignore)]
        public int? PriceTemplate{get;set;}

        [JsonProperty("DiscTemplate", NullValueHandling = NullValueHandling.Ignore)]
        public int? DiscTemplate{get;set;}

        /// <summary>
        /// HaulTaxOpt, InvLvl, PrintLvl and SubtotalLvl are non-nullable ints with no null
        /// handling. A missing key leaves 0, and a JSON null fails conversion.
        /// </summary>
        [JsonProperty("HaulTaxOpt")]
        public int HaulTaxOpt{get;set;}

        [JsonProperty("InvLvl")]
        public int InvLvl{get;set;}

        [JsonProperty("BillFreq", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(10)]
        public string BillFreq{get;set;}

        [JsonProperty("MiscOnInv")]
        [MaxLength(1)]
        public string MiscOnInv{get;set;}

        [JsonProperty("MiscOnPay")]
        [MaxLength(1)]
        public string MiscOnPay{get;set;}

        [JsonProperty("PrintLvl")]
        public int PrintLvl{get;set;}

        [JsonProperty("SubtotalLvl")]
        public int SubtotalLvl{get;set;}


        [JsonProperty("SepHaul")]
        [MaxLength(1)]
        public string SepHaul{get;set;}

        [JsonProperty("ExclContFromFC")]
        [MaxLength(1)]
        public string ExclContFromFC{get;set;}

        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchID{get;set;}

        /// <summary>
        /// KeyID is a long with no null handling, so it is written on every serialization, as 0 if
        /// never assigned.
        /// </summary>
        [JsonProperty("KeyID")]
        public long KeyID{get;set;}

        [JsonProperty("Country", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(2)]
        public string Country{get;set;}

        [JsonProperty("BillCountry", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(2)]
        public string BillCountry{get;set;}

        /// <summary>
        /// ABN and ACN are each limited to 20 characters and are omitted when null.
        /// </summary>
        [JsonProperty("ABN", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string ABN{get;set;}

        [JsonProperty("ACN", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(20)]
        public string ACN{get;set;}

        /// <summary>
        /// This nullable int is omitted from output when null.
        /// </summary>
        [JsonProperty("MSDefaultInvoiceReport", NullValueHandling = NullValueHandling.Ignore)]
        public int? MSDefaultInvoiceReport{get;set;}
    }
}
