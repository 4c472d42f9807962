/*
 * Holds the errors list, serialized as "errors"; the constructor starts it empty, so callers can
 * add to it without a null check.
 */
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Velrilin.Attachments.Vista.shared.refresh_cache
{
    public class Output
    {
        [JsonProperty("errors")]
        public List<ActionError> errors { get; set; }

        public Output()
        {
            errors = new List<ActionError>();
        }
    }
}
