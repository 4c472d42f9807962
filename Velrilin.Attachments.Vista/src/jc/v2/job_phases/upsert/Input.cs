/*
 * Request model for upserting the phases of one job: a company and job, then a list of phases,
 * each of which may carry a list of cost types. Most phase and cost type values are Option fields
 * read through OptionJsonConverter, so each can record whether a value was supplied at all. Phase
 * and CostType are plain values and identify the entries. MaxLength attributes declare the width
 * each string must fit.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Velrilin.Attachments.Vista.Json;
using Newtonsoft.Json.Linq;
using Optional;

namespace Velrilin.Attachments.Vista.jc.v2.job_phases.upsert
{
    class Input
    {
        [JsonProperty("JCCo")]
        public int JCCo;
        [JsonProperty("Job")]
        [MaxLength(10)]
        public string Job;
        [JsonProperty("Phases")]
        public List<PhasePoco> Phases;

        public class PhasePoco
        {
            /// <summary>
            /// Unlike the fields below, Phase is not wrapped in Option, so a missing value is
            /// simply null.
            /// </summary>
            [JsonProperty("Phase")]
            [MaxLength(20)]
            public string Phase;
            [JsonProperty("Description")]
            [MaxLength(60)]
            [JsonConverter(typeof(OptionJsonConverter))]
            public Option<string> Description;
            [JsonProperty("Item")]
            [MaxLength(16)]
            [JsonConverter(typeof(OptionJsonConverter))]
            public Option<string> Item;
            [JsonProperty("ProjMinPct")]
            [JsonConverter(typeof(OptionJsonConverter))]
            public Option<decimal> ProjMinPct;
            [JsonProperty("ActiveYN")]
            [MaxLength(1)]
            [JsonConverter(typeof(OptionJsonConverter))]
            public Option<string> ActiveYn;
            [JsonProperty("Notes")]
            [JsonConverter(typeof(OptionJsonConverter))]
            public Option<string> Notes;
            [JsonProperty("InsCode")]
            [MaxLength(10)]
            [JsonConverter(typeof(OptionJsonConverter))]
            public Option<string> InsCode;
            /// <summary>
            /// Left out of the JSON, this keeps default(Option), which in the Optional library has
            /// no value, unlike a supplied list that may be empty.
            /// </summary>
            [JsonProperty("CostTypes")]
            [JsonConverter(typeof(OptionJsonConverter))]
            public Option<List<CostTypePoco>> CostTypes;

            public class CostTypePoco
            {
                /// <summary>
                /// CostType is a plain int, so a missing value deserializes as 0 rather than as an
                /// absent value.
                /// </summary>
                [JsonProperty("CostType")]
                public int CostType;
                [JsonProperty("UM")]
                [MaxLength(3)]
                [JsonConverter(typeof(OptionJsonConverter))]
                public Option<string> UM;
                [JsonProperty("BillFlag")]
                [MaxLength(1)]
                [JsonConverter(typeof(OptionJsonConverter))]
                public Option<string> BillFlag;
                [JsonProperty("ItemUnitFlag")]
                [MaxLength(1)]
                [JsonConverter(typeof(OptionJsonConverter))]
                public Option<string> ItemUnitFlag;
                [JsonProperty("PhaseUnitFlag")]
                [MaxLength(1)]
                [JsonConverter(typeof(OptionJsonConverter))]
                public Option<string> PhaseUnitFlag;
                [JsonProperty("BuyOutYN")]
                [MaxLength(1)]
                [JsonConverter(typeof(OptionJsonConverter))]
                public Option<string> BuyOutYN;
                [JsonProperty("ActiveYN")]
                [MaxLength(1)]
                [JsonConverter(typeof(OptionJsonConverter))]
                public Option<string> ActiveYN;
            }
        }
    }
}
