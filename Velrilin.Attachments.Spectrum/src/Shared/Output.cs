/*
 * Base payload for handler outcomes, serialized with an errors list; the constructor starts it
 * empty so callers can add to it without a null check.
 */
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Velrilin.Attachments.Spectrum.Shared
{
    public class Output
    {
        public Output()
        {
            errors = new List<ActionError>();
        }

        [JsonProperty(PropertyName = "errors")]
        public List<ActionError> errors { get; set; }
    }
}
