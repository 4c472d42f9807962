using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using PriviNia.Core.SchemaTools;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.HQ
{
    /*
    {
  "$id": "3",
  "Entity": "PaymentTerms",
  "Action": "update",
  "Contents": {
    "$id": "4",
    "PayTerms": "T0          ",
    "Description": "Test Terms           ",
    "DiscOpt": 0,
    "DaysTillDisc": 15,
    "DiscDay": null,
    "DueOpt": 0,
    "DaysTillDue": 30,
    "DueDay": null,
    "CutOffDay": null,
    "DiscRate": 0.010000,
    "MatlDisc": "N",
    "Notes": "Test",
    "UniqueAttchID": "A1F3A83D-C433-E511-822A-000D608637AE",
    "RollAheadTwoMonths": 0,
    "KeyID": 595048
  }
}
{
  "$id": "5",
  "Entity": "PaymentTerms",
  "Action": "update",
  "Contents": {
    "$id": "6",
    "PayTerms": "2019       ",
    "Description": "Test",
    "DiscOpt": 0,
    "DaysTillDisc": 1,
    "DiscDay": null,
    "DueOpt": 0,
    "DaysTillDue": 30,
    "DueDay": null,
    "CutOffDay": null,
    "DiscRate": 0.000000,
    "MatlDisc": "N",
    "Notes": "",
    "UniqueAttchID": "8AE24FCC-F269-E511-82BE-000D608637AE",
    "RollAheadTwoMonths": 0,
    "KeyID": 595049
  }
}
{
  "$id": "7",
  "Entity": "PaymentTerms",
  "Action": "update",
  "Contents": {
    "$id": "8",
    "PayTerms": "Test       ",
    "Description": "Trying to create an Entity for EReqState",
    "DiscOpt": 0,
    "DaysTillDisc": null,
    "DiscDay": null,
    "DueOpt": 0,
    "DaysTillDue": 0,
    "DueDay": null,
    "CutOffDay": null,
    "DiscRate": 6.000000,
    "MatlDisc": "Y",
    "Notes": "",
    "UniqueAttchID": "5F5E1021-3106-E611-82BE-000D608637AE",
    "RollAheadTwoMonths": 0,
    "KeyID": 595051
  }
}
    */
    public class PaymentTerms
    {
        /// <summary>
        /// Sample codes are padded, e.g. "2019       " is eleven characters against MaxLength(10).
        /// </summary>
        [JsonProperty("PayTerms"), MaxLength(10)]
        public string PayTerms { get; set; }
        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore), MaxLength(30)]
        public string Description { get; set; }
        [JsonProperty("DiscOpt")]
        public int DiscOpt { get; set; }
        /// <summary>
        /// DaysTillDisc and the other day fields are nullable because the samples send explicit
        /// nulls; NullValueHandling.Ignore keeps a null from being assigned, leaving the property
        /// at null anyway.
        /// </summary>
        [JsonProperty("DaysTillDisc", NullValueHandling = NullValueHandling.Ignore)]
        public int? DaysTillDisc { get; set; }
        [JsonProperty("DiscDay", NullValueHandling = NullValueHandling.Ignore)]
        public int? DiscDay { get; set; }
        [JsonProperty("DueOpt")]
        public int DueOpt { get; set; }
        [JsonProperty("DaysTillDue", NullValueHandling = NullValueHandling.Ignore)]
        public int? DaysTillDue { get; set; }
        [JsonProperty("DueDay", NullValueHandling = NullValueHandling.Ignore)]
        public int? DueDay { get; set; }
        [JsonProperty("CutOffDay", NullValueHandling = NullValueHandling.Ignore)]
        public int? CutOffDay { get; set; }

        /// <summary>
        /// DecimalConverter comes from PriviNia.Core.SchemaTools; values like 0.010000 and 6.000000
        /// arrive with six fractional digits. A JSON null here would not fit the non-nullable
        /// decimal.
        /// </summary>
        [JsonProperty("DiscRate")]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal DiscRate { get; set; }
        /// <summary>
        /// One-character flag; the samples use "N" and "Y".
        /// </summary>
        [JsonProperty("MatlDisc"), MaxLength(1)]
        public string MatlDisc { get; set; }
        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }
        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }
        /// <summary>
        /// Sent as 0 in every sample, mapped to int rather than bool.
        /// </summary>
        [JsonProperty("RollAheadTwoMonths")]
        public int RollAheadTwoMonths { get; set; }
        [JsonProperty("KeyID")]
        public int KeyId { get; set; }
    }
}
