/*
 * Serializes as {"errors":[{"code":…,"text":…}]}; when a code is null, the "code" key is left out
 * of the output.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.shared_schema
{
    public class ActionFailureOutput
    {
        [JsonProperty("errors")]
        public List<ErrorPoco> errors;

        public class ErrorPoco
        {
            [JsonProperty("code", NullValueHandling = NullValueHandling.Ignore)]
            public int? code;
            [JsonProperty("text")]
            public string text;
        }
    }
}
