using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.HQ
{
    /*
{
    "$id": "3",
    "Entity": "MaterialCategories",
    "Action": "update",
    "Contents": {
        "$id": "4",
        "MatlGroup": 1,
        "Category": "PI          ",
        "Description": "Produce Inventory          ",
        "GLAcct": "1300-0000-000-0000",
        "Notes": "",
        "UniqueAttchID": "50AB71D9-B18C-E311-8218-000D608637AE",
        "KeyID": 598734
    }
}
{
    "$id": "5",
    "Entity": "MaterialCategories",
    "Action": "update",
    "Contents": {
        "$id": "6",
        "MatlGroup": 1,
        "Category": "PD          ",
        "Description": "Produce Deposits          ",
        "GLAcct": "1999-0000-000-0000",
        "Notes": "",
        "UniqueAttchID": "51AB71D9-B18C-E311-8218-000D608637AE",
        "KeyID": 598735
    }
}
{
    "$id": "7",
    "Entity": "MaterialCategories",
    "Action": "update",
    "Contents": {
        "$id": "8",
        "MatlGroup": 1,
        "Category": "P1          ",
        "Description": "Produce for Cafeteria           ",
        "GLAcct": "1405-0000-000-0000",
        "Notes": "",
        "UniqueAttchID": "52AB71D9-B18C-E311-8218-000D608637AE",
        "KeyID": 598736
    }
}*/
    public class MaterialCategories
    {
        /// <summary>
        /// Not nullable, so an absent MatlGroup becomes 0; in the samples it is paired with
        /// Category to name a record.
        /// </summary>
        [JsonProperty("MatlGroup")]
        public int MatlGroup { get; set; }
        /// <summary>
        /// Codes come padded, e.g. "PI          " is twelve characters, longer than MaxLength(10);
        /// validation running on untrimmed values would reject it.
        /// </summary>
        [JsonProperty("Category"), MaxLength(10)]
        public string Category { get; set; }
        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore), MaxLength(30)]
        public string Description { get; set; }
        /// <summary>
        /// Account strings in the samples are "1300-0000-000-0000", eighteen characters, within
        /// MaxLength(20).
        /// </summary>
        [JsonProperty("GLAcct", NullValueHandling = NullValueHandling.Ignore), MaxLength(20)]
        public string GlAcct { get; set; }
        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }
        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }
        [JsonProperty("KeyID")]
        public int KeyId { get; set; }
    }
}
