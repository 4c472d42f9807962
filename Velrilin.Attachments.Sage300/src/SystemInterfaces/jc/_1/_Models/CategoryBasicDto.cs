/*
 * Holds a compact job-cost category record: string fields each tagged with a maximum length, a
 * Bought_Out flag and three decimal amounts. Job, Extra, Cost_Code and Category are the same four
 * columns CategoryDataReader uses as the category key.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using Newtonsoft.Json;
using System;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1._Models
{
    public class CategoryBasicDto
    {
        [MaxLength( 10)]
        public string Job { get; set; }
        [MaxLength(10)]
        public string Extra { get; set; }
        [MaxLength( 12)]
        public string Cost_Code { get; set; }
        [MaxLength(3)]
        public string Category { get; set; }
        [MaxLength( 30)]
        public string Description { get; set; }
        [MaxLength(20)]
        public string Status { get; set; }
        [MaxLength( 20)]
        public string Accumulate_As { get; set; }
        [MaxLength(6)]
        public string Cost_Unit_Description { get; set; }
        [MaxLength(25)]
        public string Cost_Account { get; set; }
        [MaxLength(20)]
        public string Exempt_Status { get; set; }
        public Boolean Bought_Out { get; set; }
        /// <summary>
        /// Each Decimal property, unlike the strings and the Boolean, is read and written by
        /// Newtonsoft.Json through DecimalConverter.
        /// </summary>
        [JsonConverter(typeof(DecimalConverter))]
        public Decimal Original_Estimate { get; set; }
        [JsonConverter(typeof(DecimalConverter))]
        public Decimal Original_Estimate_Units { get; set; }
        [JsonConverter(typeof(DecimalConverter))]
        public Decimal Original_Commitment { get; set; }
    }
}
