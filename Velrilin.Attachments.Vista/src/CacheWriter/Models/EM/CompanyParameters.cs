/*
 * Holds one company's parameter row as a wide flat record for Newtonsoft.Json. It has integer
 * links to other company numbers, several GL posting groups of level, summary and detail
 * description strings and a journal code, cost code and type pairs, work order members, a run of
 * Audit members and a key id. No member depends on another in code, and each maps to a fixed JSON
 * key. Most text members are bounded by MaxLength(1). Members marked NullValueHandling.Ignore are
 * left out of the output when null, while the rest follow the serializer's default.
 */
using PriviNia.Core.SchemaTools;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Velrilin.Attachments.Vista.CacheWriter.Models.EM
{
    public class CompanyParameters
    {
        /// <summary>
        /// EMCo, EMGroup and GLCo are non-nullable ints, so a JSON null fails deserialization and a
        /// missing key leaves 0.
        /// </summary>
        [JsonProperty("EMCo")]
        public int EMCo { get; set; }

        [JsonProperty("EMGroup")]
        public int EMGroup { get; set; }

        /// <summary>
        /// The other company numbers are int?, so a row can omit them, and Ignore drops a null from
        /// the output.
        /// </summary>
        [JsonProperty("INCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? INCo { get; set; }

        [JsonProperty("JCCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? JCCo { get; set; }

        [JsonProperty("PRCo", NullValueHandling = NullValueHandling.Ignore)]
        public int? PRCo { get; set; }

        [JsonProperty("GLCo")]
        public int GLCo { get; set; }

        /// <summary>
        /// Each posting group repeats one shape: a level int?, summary and detail description
        /// strings capped at 60 characters, and a two-character journal code. The material group
        /// below caps its descriptions at 70.
        /// </summary>
        [JsonProperty("AdjstGLLvl", NullValueHandling = NullValueHandling.Ignore)]
        public int? AdjstGLLvl { get; set; }

        [MaxLength(60)]
        [JsonProperty("AdjstGLSumDesc", NullValueHandling = NullValueHandling.Ignore)]
        public string  AdjstGLSumDesc { get; set; }

        [MaxLength(60)]
        [JsonProperty("AdjstGLDetlDesc", NullValueHandling = NullValueHandling.Ignore)]
        public string  AdjstGLDetlDesc { get; set; }

        [MaxLength(2)]
        [JsonProperty("AdjstGLJrnl", NullValueHandling = NullValueHandling.Ignore)]
        public string  AdjstGLJrnl { get; set; }

        /// <summary>
        /// Single-character members without Ignore, like this one, keep the serializer's default
        /// null handling, so a null can still be written out. MaxLength(1) does not trim longer
        /// input; it only fails validation.
        /// </summary>
        [MaxLength(1)]
        [JsonProperty("UseAutoGL")]
        public string  UseAutoGL { get; set; }

        [JsonProperty("UseGLLvl", NullValueHandling = NullValueHandling.Ignore)]
        public int? UseGLLvl { get; set; }

        [MaxLength(60)]
        [JsonProperty("UseGLSumDesc", NullValueHandling = NullValueHandling.Ignore)]
        public string  UseGLSumDesc { get; set; }

        [MaxLength(60)]
        [JsonProperty("UseGLDetlDesc", NullValueHandling = NullValueHandling.Ignore)]
        public string  UseGLDetlDesc { get; set; }

        [MaxLength(2)]
        [JsonProperty("UseGLJrnl", NullValueHandling = NullValueHandling.Ignore)]
        public string  UseGLJrnl { get; set; }

        [MaxLength(1)]
        [JsonProperty("UseRateOride")]
        public string  UseRateOride { get; set; }

        [MaxLength(10)]
        [JsonProperty("UseRevBkdwnCodeDefault", NullValueHandling = NullValueHandling.Ignore)]
        public string  UseRevBkdwnCodeDefault { get; set; }

        [MaxLength(3)]
        [JsonProperty("HoursUM", NullValueHandling = NullValueHandling.Ignore)]
        public string  HoursUM { get; set; }

        [JsonProperty("MatlGLLvl", NullValueHandling = NullValueHandling.Ignore)]
        public int? MatlGLLvl { get; set; }

        [MaxLength(70)]
        [JsonProperty("MatlGLSumDesc", NullValueHandling = NullValueHandling.Ignore)]
        public string  MatlGLSumDesc { get; set; }

        [MaxLength(70)]
        [JsonProperty("MatlGLDetlDesc", NullValueHandling = NullValueHandling.Ignore)]
        public string  MatlGLDetlDesc { get; set; }

        [MaxLength(2)]
        [JsonProperty("MatlGLJrnl", NullValueHandling = NullValueHandling.Ignore)]
        public string  MatlGLJrnl { get; set; }

        /// <summary>
        /// MatlMiscGLAcct allows 20 characters, the same width as the account strings in
        /// Departments.
        /// </summary>
        [MaxLength(20)]
        [JsonProperty("MatlMiscGLAcct", NullValueHandling = NullValueHandling.Ignore)]
        public string  MatlMiscGLAcct { get; set; }

        [MaxLength(1)]
        [JsonProperty("MatlTax")]
        public string  MatlTax { get; set; }

        [MaxLength(1)]
        [JsonProperty("MatlValid")]
        public string  MatlValid { get; set; }

        [MaxLength(1)]
        [JsonProperty("DeprCalcReqd")]
        public string DeprCalcReqd { get; set; }

        /// <summary>
        /// DateTime? members parse from JSON date strings and stay null when the key is absent.
        /// </summary>
        [JsonProperty("DeprLstMnthCalc", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DeprLstMnthCalc { get; set; }

        [JsonProperty("DeprLstMnthBdgted", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? DeprLstMnthBdgted { get; set; }

        /// <summary>
        /// Cost code and cost type pairs use two different types: the code is a string of up to 10
        /// characters and the type is an int?. FuelCostCode and FuelCostType below follow the same
        /// pattern.
        /// </summary>
        [MaxLength(10)]
        [JsonProperty("DeprCostCode", NullValueHandling = NullValueHandling.Ignore)]
        public string  DeprCostCode { get; set; }

        [JsonProperty("DeprCostType", NullValueHandling = NullValueHandling.Ignore)]
        public int? DeprCostType { get; set; }

        [MaxLength(1)]
        [JsonProperty("GLOverride")]
        public string  GLOverride { get; set; }

        [MaxLength(10)]
        [JsonProperty("WOBeginStat", NullValueHandling = NullValueHandling.Ignore)]
        public string  WOBeginStat { get; set; }

        [MaxLength(1)]
        [JsonProperty("WOCostCodeChg")]
        public string  WOCostCodeChg { get; set; }

        [MaxLength(1)]
        [JsonProperty("WOPostFinal")]
        public string  WOPostFinal { get; set; }

        [MaxLength(10)]
        [JsonProperty("WOBeginPartStatus", NullValueHandling = NullValueHandling.Ignore)]
        public string  WOBeginPartStatus { get; set; }

        [MaxLength(10)]
        [JsonProperty("WODefaultRepType", NullValueHandling = NullValueHandling.Ignore)]
        public string  WODefaultRepType { get; set; }

        [JsonProperty("LaborCT", NullValueHandling = NullValueHandling.Ignore)]
        public int? LaborCT { get; set; }

        /// <summary>
        /// LaborCT, PartsCT and OutsideRprCT are int? and are dropped from the output when null.
        /// </summary>
        [MaxLength(1)]
        [JsonProperty("LaborCostCodeChg")]
        public string  LaborCostCodeChg { get; set; }

        [JsonProperty("PartsCT", NullValueHandling = NullValueHandling.Ignore)]
        public int? PartsCT { get; set; }

        [JsonProperty("OutsideRprCT", NullValueHandling = NullValueHandling.Ignore)]
        public int? OutsideRprCT { get; set; }

        [MaxLength(10)]
        [JsonProperty("FuelCostCode", NullValueHandling = NullValueHandling.Ignore)]
        public string  FuelCostCode { get; set; }

        [JsonProperty("FuelCostType", NullValueHandling = NullValueHandling.Ignore)]
        public int? FuelCostType { get; set; }

        [MaxLength(1)]
        [JsonProperty("CompPostCosts")]
        public string  CompPostCosts { get; set; }

        [MaxLength(10)]
        [JsonProperty("CompUnattachedEquip", NullValueHandling = NullValueHandling.Ignore)]
        public string  CompUnattachedEquip { get; set; }

        [MaxLength(1)]
        [JsonProperty("AuditCompany")]
        public string  AuditCompany { get; set; }

        [MaxLength(1)]
        [JsonProperty("AuditEquipment")]
        public string  AuditEquipment { get; set; }

        [MaxLength(1)]
        [JsonProperty("AuditDepartmentGL")]
        public string  AuditDepartmentGL { get; set; }

        [MaxLength(1)]
        [JsonProperty("AuditAsset")]
        public string  AuditAsset { get; set; }

        [MaxLength(1)]
        [JsonProperty("AuditRevenueRateCateg")]
        public string  AuditRevenueRateCateg { get; set; }

        [MaxLength(1)]
        [JsonProperty("AuditRevenueRateEquip")]
        public string  AuditRevenueRateEquip { get; set; }

        [MaxLength(1)]
        [JsonProperty("AuditLocXfer")]
        public string  AuditLocXfer { get; set; }

        [MaxLength(1)]
        [JsonProperty("AuditCompXfer")]
        public string  AuditCompXfer { get; set; }

        /// <summary>
        /// Notes carries no MaxLength, so validation places no length limit on it.
        /// </summary>
        [JsonProperty("Notes", NullValueHandling = NullValueHandling.Ignore)]
        public string Notes { get; set; }

        [MaxLength(1)]
        [JsonProperty("WOAutoSeq")]
        public string  WOAutoSeq { get; set; }

        [MaxLength(1)]
        [JsonProperty("WorkOrderOption", NullValueHandling = NullValueHandling.Ignore)]
        public string  WorkOrderOption { get; set; }

        /// <summary>
        /// LastWorkOrder is held as a string of up to 10 characters, not a number, so its value is
        /// stored and compared as text.
        /// </summary>
        [MaxLength(10)]
        [JsonProperty("LastWorkOrder", NullValueHandling = NullValueHandling.Ignore)]
        public string  LastWorkOrder { get; set; }

        /// <summary>
        /// UniqueAttchId is a Guid?; Newtonsoft.Json reads it from a GUID string and omits it when
        /// null.
        /// </summary>
        [JsonProperty("UniqueAttchID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? UniqueAttchId { get; set; }

        [MaxLength(1)]
        [JsonProperty("UsageMeterUpdate")]
        public string  UsageMeterUpdate { get; set; }

        [MaxLength(1)]
        [JsonProperty("CostPartsMeterUpdate")]
        public string  CostPartsMeterUpdate { get; set; }

        [MaxLength(1)]
        [JsonProperty("FuelMeterUpdate")]
        public string FuelMeterUpdate { get; set; }

        [MaxLength(1)]
        [JsonProperty("JobLocationUpdate")]
        public string  JobLocationUpdate { get; set; }

        [MaxLength(1)]
        [JsonProperty("ShowAllWO")]
        public string  ShowAllWO { get; set; }

        [MaxLength(1)]
        [JsonProperty("AllSMG")]
        public string  AllSMG { get; set; }

        /// <summary>
        /// KeyId here is a long, while Categories and Departments declare theirs as int, so values
        /// above the int range fit only in this model.
        /// </summary>
        [JsonProperty("KeyID")]
        public long KeyId { get; set; }

        [MaxLength(1)]
        [JsonProperty("MatlLastUsedYN")]
        public string  MatlLastUsedYN { get; set; }

        [MaxLength(1)]
        [JsonProperty("AttachBatchReportsYN")]
        public string  AttachBatchReportsYN { get; set; }

        /// <summary>
        /// Despite its name, this is a string of at most one character, not a date, so no date
        /// parsing applies to it.
        /// </summary>
        [MaxLength(1)]
        [JsonProperty("DefaultWarrantyStartDate", NullValueHandling = NullValueHandling.Ignore)]
        public string  DefaultWarrantyStartDate { get; set; }

        [MaxLength(1)]
        [JsonProperty("AuditWarrantys")]
        public string  AuditWarrantys { get; set; }

        /// <summary>
        /// As with the other one-character members, a longer value deserializes without error, and
        /// only validation rejects it.
        /// </summary>
        [MaxLength(1)]
        [JsonProperty("AlwaysInitLinkedSMG")]
        public string  AlwaysInitLinkedSMG { get; set; }
    }
}
