/*
 * Maps one job record between JSON and .NET, with each property bound to a fixed JSON key by
 * JsonProperty. The long? fields such as Client and Architect, the int? codes and the DateTime?
 * fields carry NullValueHandling.Ignore, so null values are omitted when writing and skipped when
 * reading. Plain int, long and decimal fields such as Job_Status, Square_Feet and Contract_Amount
 * are non-nullable and read as zero when their keys are absent. Every decimal goes through
 * DecimalConverter, and string lengths are declared with MaxLength for validation only. The last
 * four properties use the same keys and handling as ArInvoice's.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Sage100.CacheWriters.Models.AR
{
    public class Job
    {
        /// <summary>
        /// A missing "_idnum" leaves Idnum at its default, and a JSON null here throws, unlike the
        /// nullable fields below.
        /// </summary>
        [JsonProperty("_idnum")]
        public Guid Idnum { get; set; }

        /// <summary>
        /// JobId is a plain long, so a record without "JobId" deserializes with 0 instead of
        /// failing.
        /// </summary>
        [JsonProperty("JobId")]
        public long JobId { get; set; }

        [JsonProperty("Job_Name")]
        [MaxLength(60)]
        public string Job_Name { get; set; }

        [JsonProperty("Short_Name")]
        [MaxLength(30)]
        public string Short_Name { get; set; }

        /// <summary>
        /// Client is long? with Ignore. A job with no client serializes without a "Client" key, and
        /// both a missing key and an explicit null read back as null, so callers see absent and
        /// null alike.
        /// </summary>
        [JsonProperty("Client", NullValueHandling = NullValueHandling.Ignore)]
        public long? Client { get; set; }

        [JsonProperty("Contact")]
        [MaxLength(60)]
        public string Contact { get; set; }

        [JsonProperty("Address_1")]
        [MaxLength(60)]
        public string Address_1 { get; set; }

        [JsonProperty("Address_2")]
        [MaxLength(60)]
        public string Address_2 { get; set; }

        [JsonProperty("City")]
        [MaxLength(50)]
        public string City { get; set; }

        /// <summary>
        /// MaxLength(4) on State, like the other MaxLength values here, is checked only by
        /// DataAnnotations validation. Json.NET accepts and writes longer strings unchanged.
        /// </summary>
        [JsonProperty("State")]
        [MaxLength(4)]
        public string State { get; set; }

        [JsonProperty("Zip")]
        [MaxLength(20)]
        public string Zip { get; set; }

        [JsonProperty("PhoneId")]
        [MaxLength(28)]
        public string PhoneId { get; set; }

        [JsonProperty("FaxId")]
        [MaxLength(28)]
        public string FaxId { get; set; }

        /// <summary>
        /// Architect, Lender, Supervisor, Salesperson and Estimator share Client's handling, so
        /// each can be null, and absent from the output, independently of the others.
        /// </summary>
        [JsonProperty("Architect", NullValueHandling = NullValueHandling.Ignore)]
        public long? Architect { get; set; }

        [JsonProperty("Lender", NullValueHandling = NullValueHandling.Ignore)]
        public long? Lender { get; set; }

        [JsonProperty("Supervisor", NullValueHandling = NullValueHandling.Ignore)]
        public long? Supervisor { get; set; }

        [JsonProperty("Salesperson", NullValueHandling = NullValueHandling.Ignore)]
        public long? Salesperson { get; set; }

        [JsonProperty("Estimator", NullValueHandling = NullValueHandling.Ignore)]
        public long? Estimator { get; set; }

        [JsonProperty("User_Def1")]
        [MaxLength(60)]
        public string User_Def1 { get; set; }

        [JsonProperty("User_Def2")]
        [MaxLength(60)]
        public string User_Def2 { get; set; }

        /// <summary>
        /// Payroll_Locale and Sales_Tax_District are nullable ints, while Job_Status, Post_To_Wip
        /// and the other int fields below are not. Switching a field from one kind to the other
        /// changes whether its key can be omitted and whether a JSON null is accepted.
        /// </summary>
        [JsonProperty("Payroll_Locale", NullValueHandling = NullValueHandling.Ignore)]
        public int? Payroll_Locale { get; set; }

        [JsonProperty("Sales_Tax_District", NullValueHandling = NullValueHandling.Ignore)]
        public int? Sales_Tax_District { get; set; }

        [JsonProperty("Income_Account", NullValueHandling = NullValueHandling.Ignore)]
        public long? Income_Account { get; set; }

        [JsonProperty("Department", NullValueHandling = NullValueHandling.Ignore)]
        public long? Department { get; set; }

        /// <summary>
        /// No per-property NullValueHandling is set on the term strings, so whether a null
        /// Discount_Terms is written follows the serializer's settings.
        /// </summary>
        [JsonProperty("Discount_Terms")]
        [MaxLength(12)]
        public string Discount_Terms { get; set; }

        [JsonProperty("Due_Terms")]
        [MaxLength(12)]
        public string Due_Terms { get; set; }

        /// <summary>
        /// The rates and amounts from here to Current_Balance are read and written by
        /// DecimalConverter. They are non-nullable, so an absent key reads as 0.
        /// </summary>
        [JsonProperty("Discount_Rate")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Discount_Rate { get; set; }

        [JsonProperty("Finance_Rate")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Finance_Rate { get; set; }

        [JsonProperty("Retainage_Rate")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Retainage_Rate { get; set; }

        [JsonProperty("Contract_Amount")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Contract_Amount { get; set; }

        [JsonProperty("Beginning_Balance")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Beginning_Balance { get; set; }

        [JsonProperty("Current_Balance")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Current_Balance { get; set; }

        /// <summary>
        /// Each of these dates is nullable with Ignore, so an unset date produces no key and a job
        /// can carry any subset of them.
        /// </summary>
        [JsonProperty("Bid_Opening", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Bid_Opening { get; set; }

        [JsonProperty("Plans_Received", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Plans_Received { get; set; }

        [JsonProperty("Bid_Completed", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Bid_Completed { get; set; }

        [JsonProperty("Contract_Signed", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Contract_Signed { get; set; }

        [JsonProperty("Pre_Lien_Filed", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Pre_Lien_Filed { get; set; }

        [JsonProperty("Project_Started", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Project_Started { get; set; }

        [JsonProperty("Project_Completed", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Project_Completed { get; set; }

        /// <summary>
        /// Lenfld has the same nullable-date handling as the dates around it. Its JSON key is the
        /// lower-case "lenfld", while the C# name is capitalised.
        /// </summary>
        [JsonProperty("lenfld", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Lenfld { get; set; }

        [JsonProperty("Lien_Released", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Lien_Released { get; set; }

        /// <summary>
        /// Job_Type can be null and dropped from the output. Job_Status is a plain int, so it
        /// cannot be null and reads as 0 when missing.
        /// </summary>
        [JsonProperty("Job_Type", NullValueHandling = NullValueHandling.Ignore)]
        public int? Job_Type { get; set; }

        [JsonProperty("Job_Status")]
        public int Job_Status { get; set; }

        [JsonProperty("Post_to_WIP")]
        public int Post_To_Wip { get; set; }

        [JsonProperty("Certified_Payroll")]
        public int Certified_Payroll { get; set; }

        [JsonProperty("ContractId")]
        [MaxLength(60)]
        public string ContractId { get; set; }

        /// <summary>
        /// The C# name Client_PoId differs in case from the key "Client_POId", and the explicit
        /// name keeps the key's casing on output. ArInvoice maps the same key the same way.
        /// </summary>
        [JsonProperty("Client_POId")]
        [MaxLength(30)]
        public string Client_PoId { get; set; }

        [JsonProperty("Image_File")]
        public string Image_File { get; set; }

        /// <summary>
        /// Material through User_Def_Type_9 are nine string codes, each limited to two characters
        /// by MaxLength(2) for validation only.
        /// </summary>
        [JsonProperty("Material")]
        [MaxLength(2)]
        public string Material { get; set; }

        [JsonProperty("Labor")]
        [MaxLength(2)]
        public string Labor { get; set; }

        [JsonProperty("Equipment")]
        [MaxLength(2)]
        public string Equipment { get; set; }

        [JsonProperty("Subcontract")]
        [MaxLength(2)]
        public string Subcontract { get; set; }

        [JsonProperty("Other")]
        [MaxLength(2)]
        public string Other { get; set; }

        [JsonProperty("User_Def_Type_6")]
        [MaxLength(2)]
        public string User_Def_Type_6 { get; set; }

        [JsonProperty("User_Def_Type_7")]
        [MaxLength(2)]
        public string User_Def_Type_7 { get; set; }

        [JsonProperty("User_Def_Type_8")]
        [MaxLength(2)]
        public string User_Def_Type_8 { get; set; }

        [JsonProperty("User_Def_Type_9")]
        [MaxLength(2)]
        public string User_Def_Type_9 { get; set; }

        [JsonProperty("Notes")]
        public string Notes { get; set; }

        /// <summary>
        /// Notes, Export_Data and Image_File have no MaxLength, so validation puts no limit on
        /// their length.
        /// </summary>
        [JsonProperty("Export_Data")]
        public string Export_Data { get; set; }

        [JsonProperty("Color_Scheme")]
        [MaxLength(30)]
        public string Color_Scheme { get; set; }

        /// <summary>
        /// Lot_Premium, Est_Sale_Price and Actual_Sale_Price follow the same DecimalConverter path
        /// as the rates above, and default to 0 when missing.
        /// </summary>
        [JsonProperty("Lot_Premium")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Lot_Premium { get; set; }

        [JsonProperty("Est_Sale_Price")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Est_Sale_Price { get; set; }

        [JsonProperty("Actual_Sale_Price")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Actual_Sale_Price { get; set; }

        [JsonProperty("Estimated_Closing", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Estimated_Closing { get; set; }

        [JsonProperty("Actual_Closing", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Actual_Closing { get; set; }

        [JsonProperty("Lot_Number")]
        [MaxLength(20)]
        public string Lot_Number { get; set; }

        [JsonProperty("Model_Name")]
        [MaxLength(30)]
        public string Model_Name { get; set; }

        [JsonProperty("Square_Feet")]
        public long Square_Feet { get; set; }

        [JsonProperty("Job_Access_List")]
        [MaxLength(212)]
        public string Job_Access_List { get; set; }

        /// <summary>
        /// GstHst_Exempt and Pst_Exempt are ints, not bools, so any integer value, not only 0 and
        /// 1, round-trips unchanged.
        /// </summary>
        [JsonProperty("GstHst_Exempt")]
        public int GstHst_Exempt { get; set; }

        [JsonProperty("PST_Exempt")]
        public int Pst_Exempt { get; set; }

        /// <summary>
        /// Insdte, Insusr, Upddte and Updusr are omitted when null, matching ArInvoice's fields
        /// with the same keys.
        /// </summary>
        [JsonProperty("insdte", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Insdte { get; set; }

        [JsonProperty("insusr", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(256)]
        public string Insusr { get; set; }

        [JsonProperty("upddte", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? Upddte { get; set; }

        [JsonProperty("updusr", NullValueHandling = NullValueHandling.Ignore)]
        [MaxLength(256)]
        public string Updusr { get; set; }
    }
}
