/*
 * Defines the JSON shape of one cached job phase record. It holds the phase's own columns plus
 * nested CostTypes and Roles lists, which match the arrays that the job phase DataReader attaches
 * to each phase. The nested entries have no JCCo, Job, PhaseGroup or Phase of their own, because
 * the reader lists those four as child properties to remove. The JsonProperty names set the wire
 * names, so a member such as ActiveYn still reads and writes "ActiveYN".
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using PriviNia.Core.SchemaTools;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.jc.v2.job_phases
{
    public class CacheObject
    {
        [JsonProperty("JCCo")]
        public Int32 JCCo;
        [JsonProperty("Job"), MaxLength(10)]
        public string Job;
        [JsonProperty("PhaseGroup")]
        public Int32 PhaseGroup;
        [JsonProperty("Phase"), MaxLength(20)]
        public string Phase;
        /// <summary>
        /// With NullValueHandling.Ignore, a null Description is left out of the JSON instead of
        /// being written as null.
        /// </summary>
        [JsonProperty("Description", NullValueHandling = NullValueHandling.Ignore), MaxLength(60)]
        public string Description;
        [JsonProperty("Contract"), MaxLength(10)]
        public string Contract;
        [JsonProperty("Item"), MaxLength(16)]
        public string Item;
        [JsonProperty("ProjMinPct", NullValueHandling = NullValueHandling.Ignore), JsonConverter(typeof(DecimalConverter))]
        public decimal ProjMinPct;
        [JsonProperty("ActiveYN"), MaxLength(1)]
        public string ActiveYn;
        [JsonProperty("Notes")]
        public string Notes;
        /// <summary>
        /// Kept here as text of at most 36 characters, while RolesPoco reads the same JSON name
        /// into a nullable Guid.
        /// </summary>
        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore), MaxLength(36)]
        public string UniqueAttchID;
        /// <summary>
        /// KeyID is the value JobPhaseUtil puts into the cache key "keyid/{KeyID}", so each
        /// record's KeyID must be unique for its upsert to target a single entry.
        /// </summary>
        [JsonProperty("KeyID")]
        public Int64 KeyID;
        [JsonProperty("InsCode"), MaxLength(10)]
        public string InsCode;
        [JsonProperty("CostTypes")]
        public List<CostTypePoco> CostTypes;
        [JsonProperty("Roles")]
        public List<RolesPoco> Roles;


        /// <summary>
        /// One entry of the CostTypes array, built from a JCCH row. The reader excludes Notes and
        /// UniqueAttchID from these rows, so neither appears here.
        /// </summary>
        public class CostTypePoco
        {
            [JsonProperty("CostType")]
            public Int32 CostType;
            [JsonProperty("UM"), MaxLength(3)]
            public string UM;
            [JsonProperty("BillFlag"), MaxLength(1)]
            public string BillFlag;
            [JsonProperty("ItemUnitFlag"), MaxLength(1)]
            public string ItemUnitFlag;
            [JsonProperty("PhaseUnitFlag"), MaxLength(1)]
            public string PhaseUnitFlag;
            [JsonProperty("BuyOutYN"), MaxLength(1)]
            public string BuyOutYN;
            [JsonProperty("ActiveYN"), MaxLength(1)]
            public string ActiveYN;
            [JsonProperty("KeyID")]
            public Int64 KeyID;
        }

        /// <summary>
        /// One entry of the Roles array, built from a JCJPRoles row. Its Notes and UniqueAttchID
        /// are omitted from the JSON when null.
        /// </summary>
        public class RolesPoco
        {
            [JsonProperty("KeyID")]
            public long KeyID { get; set; }

            [JsonProperty("Process"), MaxLength(1)]
            public string Process { get; set; }

            [JsonProperty("Role"), MaxLength(20)]
            public string Role { get; set; }

            [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
            public string Notes { get; set; }

            [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
            public Guid? UniqueAttchID { get; set; }
        }
    }
}
