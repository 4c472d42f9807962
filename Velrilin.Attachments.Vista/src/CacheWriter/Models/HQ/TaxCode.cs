using PriviNia.Core.SchemaTools;

using Newtonsoft.Json;

using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.HQ
{
    /*
     {
    "$id": "3",
    "Entity": "TaxCode",
    "Action": "update",
    "Contents": {
      "$id": "4",
      "TaxGroup": 1,
      "TaxCode": "SEASHORE    ",
      "Description": "Merchandise          ",
      "MultiLevel": "N",
      "OldRate": null,
      "NewRate": 45.000000,
      "EffectiveDate": "2013-10-01T00:00:00",
      "GLAcct": "1600-0000-000-0000",
      "JCCostType": null,
      "Notes": "",
      "UniqueAttchID": "D9B672F6-452F-DF11-9C43-000D608637AE",
      "KeyID": 595097,
    }
  }
  {
    "$id": "7",
    "Entity": "TaxCode",
    "Action": "update",
    "Contents": {
      "$id": "8",
      "TaxGroup": 1,
      "TaxCode": "STLOUIS     ",
      "Description": "Merchandise           ",
      "MultiLevel": "N",
      "OldRate": null,
      "NewRate": 9.000000,
      "EffectiveDate": "2014-07-01T00:00:00",
      "GLAcct": "1600-0000-000-0000",
      "JCCostType": null,
      "Notes": "",
      "UniqueAttchID": "FB20B585-3763-DF11-AA2C-000D608637AE",
      "KeyID": 595098,
      "ValueAdd": "N",
      "GST": "N",
      "ExpenseTax": "N",
      "InclGSTinPST": "N",
      "RetgGLAcct": "1700-0000-000-0000",
      "DbtGLAcct": "2500-0000-000-0000",
      "DbtRetgGLAcct": "2600-0000-000-0000",
      "CrdRetgGSTGLAcct": "1601-0000-000-0000",
      "LinkedTaxCodes": [
        {
          "$id": "9",
          "TaxGroup": 1,
          "TaxCode": "STL900      ",
          "UniqueAttchID": "07FAEDA9-B323-DF11-9E30-000D608637AE",
          "KeyID": 595099,
          "ValueAdd": null,
          "GST": null,
          "ExpenseTax": null,
          "InclGSTinPST": null
        },
        {
          "$id": "10",
          "TaxGroup": 1,
          "TaxCode": "STL998      ",
          "UniqueAttchID": "7A07002D-B323-DF11-9E30-000D608637AE",
          "KeyID": 595100,
          "ValueAdd": null,
          "GST": null,
          "ExpenseTax": null,
          "InclGSTinPST": null
        }
      ]
    }
  }
*/
    public class TaxCode
    {
        /// <summary>
        /// Samples pair TaxGroup 1 with the code; a missing TaxGroup reads as 0.
        /// </summary>
        [JsonProperty("TaxGroup")]
        public int TaxGroup { get; set; }
        /// <summary>
        /// JSON name is "TaxCode", mapped to TaxCodeName because a member cannot share its class's
        /// name. Samples are padded, e.g. "SEASHORE    " at twelve characters.
        /// </summary>
        [JsonProperty("TaxCode"), MaxLength(12)]
        public string TaxCodeName { get; set; }
        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore), MaxLength(30)]
        public string Description { get; set; }
        [JsonProperty("MultiLevel"), MaxLength(1)]
        public string MultiLevel { get; set; }
        /// <summary>
        /// OldRate arrives as null in the samples and stays null; NewRate arrives as 45.000000 or
        /// 9.000000 through DecimalConverter.
        /// </summary>
        [JsonProperty("OldRate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? OldRate { get; set; }
        [JsonProperty("NewRate", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DecimalConverter))]
        public decimal? NewRate { get; set; }
        /// <summary>
        /// Date-only values sent as midnight with no offset, e.g. "2013-10-01T00:00:00".
        /// </summary>
        [JsonProperty("EffectiveDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? EffectiveDate { get; set; }
        [JsonProperty("GLAcct", NullValueHandling = NullValueHandling.Ignore), MaxLength(20)]
        public string GLAcct { get; set; }
        /// <summary>
        /// Phase does not appear in the samples and stays null when absent.
        /// </summary>
        [JsonProperty("Phase", NullValueHandling = NullValueHandling.Ignore), MaxLength(20)]
        public string Phase { get; set; }
        /// <summary>
        /// Null in the samples; nullable so it is not read as 0.
        /// </summary>
        [JsonProperty("JCCostType", NullValueHandling = NullValueHandling.Ignore)]
        public int? JCCostType { get; set; }
        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }
        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }
        [JsonProperty("KeyID")]
        public int KeyId { get; set; }
        /// <summary>
        /// No Ignore on these four flags: linked entries send explicit nulls, and the first sample
        /// omits them entirely, so each can be null.
        /// </summary>
        [JsonProperty("ValueAdd"), MaxLength(1)]
        public string ValueAdd { get; set; }
        [JsonProperty("GST"), MaxLength(1)]
        public string GST { get; set; }
        [JsonProperty("ExpenseTax"), MaxLength(1)]
        public string ExpenseTax { get; set; }
        [JsonProperty("InclGSTinPST"), MaxLength(1)]
        public string InclGSTinPST { get; set; }
        /// <summary>
        /// These retainage and debit accounts appear only in the second sample and stay null when
        /// absent.
        /// </summary>
        [JsonProperty("RetgGLAcct", NullValueHandling = NullValueHandling.Ignore), MaxLength(20)]
        public string RetgGLAcct { get; set; }
        [JsonProperty("DbtGLAcct", NullValueHandling = NullValueHandling.Ignore), MaxLength(20)]
        public string DbtGLAcct { get; set; }
        [JsonProperty("DbtRetgGLAcct", NullValueHandling = NullValueHandling.Ignore), MaxLength(20)]
        public string DbtRetgGLAcct { get; set; }
        [JsonProperty("CrdRetgGSTGLAcct", NullValueHandling = NullValueHandling.Ignore), MaxLength(20)]
        public string CrdRetgGSTGLAcct { get; set; }
        /// <summary>
        /// Property named LinkedTaxCode after the element type; it is null when the JSON omits the
        /// field, as in the first sample. That first sample also has a trailing comma after KeyID.
        /// </summary>
        [JsonProperty("LinkedTaxCodes")]
        public LinkedTaxCode[] LinkedTaxCode { get; set; }
    }
}
