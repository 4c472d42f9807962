using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Sage100.CacheWriters.Models.AccountingReport
{
    /// <summary>
    /// Ledger account record shaped for JSON in the same way as the receivable models. Idnum and
    /// every non-nullable number are always written. Summary_Account, Cost_Type and the audit
    /// fields insdte, insusr, upddte and updusr are left out of the JSON when null, so cache
    /// consumers must treat those keys as optional. The money fields go through DecimalConverter,
    /// so their JSON form follows that converter rather than Newtonsoft's default decimal output.
    /// </summary>
    public class ChartOfAccount
    {
        /// <summary>
        /// CaData Unique ID if Not Available, Not NULL UniqueIdentifier default newsequentialid()
        /// </summary>
        [JsonProperty("_idnum")]
        public Guid Idnum { get; set; }

        /// <summary>
        /// Record Number Unique,Not NULLBigInt 
        /// </summary>
        [JsonProperty("AccountId")]
        public long AccountId { get; set; }

        /// <summary>
        /// NOT NULLChar(40)
        /// </summary>
        [MaxLength(40)]
        [JsonProperty("Short_Name")]
        public string Short_Name { get; set; }

        /// <summary>
        /// NOT NULLChar(60)
        /// </summary>
        [MaxLength(60)]
        [JsonProperty("Account_Name")]
        public string Account_Name { get; set; }

        /// <summary>
        /// NOT NULLInt 
        /// </summary>
        [JsonProperty("Subsidiary_Type")]
        public int Subsidiary_Type { get; set; }

        /// <summary>
        /// NULLBigInt 
        /// </summary>
        [JsonProperty("Summary_Account", NullValueHandling = NullValueHandling.Ignore )]
        public long? Summary_Account { get; set; }

        /// <summary>
        /// NULLInt 
        /// </summary>
        [JsonProperty("Cost_Type", NullValueHandling = NullValueHandling.Ignore )]
        public int? Cost_Type { get; set; }

        /// <summary>
        /// NOT NULLMon 
        /// </summary>
        [JsonProperty("Beginning_Balance")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Beginning_Balance { get; set; }

        /// <summary>
        /// NOT NULLMon 
        /// </summary>
        [JsonProperty("Ending_Balance")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Ending_Balance { get; set; }

        /// <summary>
        /// NOT NULLBigInt 
        /// </summary>
        [JsonProperty("LastCheck")]
        public long LastCheck { get; set; }

        /// <summary>
        /// NOT NULLBigInt 
        /// </summary>
        [JsonProperty("LastDeposit")]
        public long LastDeposit { get; set; }

        /// <summary>
        /// NOT NULLMon 
        /// </summary>
        [JsonProperty("Starting_Balance")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal Starting_Balance { get; set; }

        /// <summary>
        /// NOT NULLInt 
        /// </summary>
        [JsonProperty("Account_Type")]
        public int Account_Type { get; set; }

        /// <summary>
        /// NOT NULLInt 
        /// </summary>
        [JsonProperty("DebitOrCredit")]
        public int DebitOrCredit { get; set; }

        /// <summary>
        /// NOT NULLText 
        /// </summary>
        [JsonProperty("Notes")]
        public string Notes { get; set; }

        /// <summary>
        /// NOT NULLInt 
        /// </summary>
        [JsonProperty("Job_as_Subaccount")]
        public int Job_As_Subaccount { get; set; }

        /// <summary>
        /// NOT NULLInt 
        /// </summary>
        [JsonProperty("Is_Credit_Card_Account")]
        public int Is_Credit_Card_Account { get; set; }

        /// <summary>
        /// Post Date NULLDateTime 
        /// </summary>
        [JsonProperty("insdte", NullValueHandling = NullValueHandling.Ignore )]
        public DateTime? Insdte { get; set; }

        /// <summary>
        /// NULLChar(256)
        /// </summary>
        [MaxLength(256)]
        [JsonProperty("insusr", NullValueHandling = NullValueHandling.Ignore )]
        public string Insusr { get; set; }

        /// <summary>
        /// mod date NULLDateTime 
        /// </summary>
        [JsonProperty("upddte", NullValueHandling = NullValueHandling.Ignore )]
        public DateTime? Upddte { get; set; }

        /// <summary>
        /// NULLChar(256)
        /// </summary>
        [MaxLength(256)]
        [JsonProperty("updusr", NullValueHandling = NullValueHandling.Ignore )]
        public string Updusr { get; set; }
    }
}
