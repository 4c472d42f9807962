/*
 * Deserialization shape for the add action input. Notes is an Option<string> from the Optional
 * library, while Co, Mth, PRGroup and PREndDate are plain non-nullable values.
 */
using System;
using Newtonsoft.Json;
using Optional;

namespace Velrilin.Attachments.Vista.pr.v2.time_batches.add
{
    class Input
    {
       
        [JsonProperty("Co")]
        public int Co { get; set; }
        
        [JsonProperty("Mth")]
        public DateTime Mth { get; set; }
        
        [JsonProperty("PRGroup")]
        public int PRGroup { get; set; }
        
        [JsonProperty("PREndDate")]
        public DateTime PREndDate { get; set; }
        
        [JsonProperty("Notes")]
        public Option<string> Notes { get; set; }
    }
}
