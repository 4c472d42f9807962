/*
 * Describes one PRCM craft row by its JSON names, column lengths and null handling. DataReader
 * passes it to GetTrimForStringProps for the parent query, and the resulting crafts are the
 * objects the six child lists are attached to.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SchemaTools;
using Newtonsoft.Json;
using System;

namespace Velrilin.Attachments.Vista.pr.v2.crafts._Models
{
    /// <summary>
    /// PRCo and Craft identify the craft that child rows are matched against, with Craft compared
    /// after trailing spaces are trimmed. KeyID is the column that DataReader caps at the PRCM
    /// maximum.
    /// </summary>
    public class CraftAttributes
    {
        [JsonProperty("PRCo")]
        public int PRCo { get; set; }
        /// <summary>
        /// Holds at most 10 characters, the same limit declared on Craft in each child model shown.
        /// </summary>
        [JsonProperty("Craft")]
        [MaxLength(10)]
        public string Craft { get; set; }
        /// <summary>
        /// NULLOK, sqlvarchar(30)
        /// </summary>
        [JsonProperty("Description", NullValueHandling = NullValueHandling.Include)]

        [MaxLength(30)]
        public string Description { get; set; }
        /// <summary>
        /// The nullable text columns carry NullValueHandling.Include, so Json.NET writes a null
        /// Address, City, State or Zip as null rather than dropping the key; each MaxLength gives
        /// that column's size.
        /// </summary>
        [JsonProperty("Address", NullValueHandling = NullValueHandling.Include)]
        
        [MaxLength(60)]
        public string Address { get; set; }
        [JsonProperty("City", NullValueHandling = NullValueHandling.Include)]

        [MaxLength(30)]
        public string City { get; set; }
        [JsonProperty("State", NullValueHandling = NullValueHandling.Include)]

        [MaxLength(4)]
        public string State { get; set; }
        [JsonProperty("Zip", NullValueHandling = NullValueHandling.Include)]
        
        [MaxLength(12)]
        public string Zip { get; set; }
        /// <summary>
        /// Non-nullable DateTime, so every serialized craft carries a date value.
        /// </summary>
        [JsonProperty("EffectiveDate")]
        public DateTime EffectiveDate { get; set; }
        [JsonProperty("ReportType", NullValueHandling = NullValueHandling.Include)]
        
        [MaxLength(10)]
        public string ReportType { get; set; }
        [JsonProperty("VendorGroup", NullValueHandling = NullValueHandling.Include)]
        public int? VendorGroup { get; set; }
        [JsonProperty("Vendor", NullValueHandling = NullValueHandling.Include)]
        public int? Vendor { get; set; }
        /// <summary>
        /// Nullable ints such as VendorGroup, Vendor and OTSched also keep explicit nulls on
        /// output.
        /// </summary>
        [JsonProperty("OTSched", NullValueHandling = NullValueHandling.Include)]
        public int? OTSched { get; set; }
        /// <summary>
        /// Notes has no MaxLength, unlike the other string columns here.
        /// </summary>
        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Include)]
        public string Notes { get; set; }
        /// <summary>
        /// MaxRegHrsPerWeek is a nullable decimal, while SuperWeeklyMin is non-nullable, and both
        /// go through DecimalConverter.
        /// </summary>
        [JsonProperty("TradeSeq", NullValueHandling = NullValueHandling.Include)]
        public int? TradeSeq { get; set; }
        /// <summary>
        /// sqlvarchar(36)
        /// </summary>
        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Include)]
        public Guid? UniqueAttchID { get; set; }
        /// <summary>
        /// bigint
        /// </summary>
        [JsonProperty("KeyID")]
        public long KeyID { get; set; }
        /// <summary>
        /// sqlchar(1)
        /// </summary>
        [JsonProperty("HolidayOT")]
        [MaxLength(1)]
        public string HolidayOT { get; set; }
        /// <summary>
        /// bcDecimal
        /// </summary>
        [JsonProperty("MaxRegHrsPerWeek", NullValueHandling = NullValueHandling.Include)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? MaxRegHrsPerWeek { get; set; }
        /// <summary>
        /// NULLOK, sqlvarchar(2)
        /// </summary>
        [JsonProperty("Country", NullValueHandling = NullValueHandling.Include)]

        [MaxLength(2)]
        public string Country { get; set; }
        /// <summary>
        /// NULLOK, sqlchar(7)
        /// </summary>
        [JsonProperty("PensionNumber", NullValueHandling = NullValueHandling.Include)]
        
        [MaxLength(7)]
        public string PensionNumber { get; set; }
        /// <summary>
        /// bcDecimal
        /// </summary>
        [JsonProperty("SuperWeeklyMin")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal SuperWeeklyMin { get; set; }
    }
}
