/*
 * Holds a JSON error body with a code and its Error entries; Errors is empty, not null, when the
 * key is absent.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Velrilin.Attachments.Spectrum.Api.V1.Models
{
    public class ErrorResponse
    {
        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("errors")]
        public IEnumerable<Error> Errors { get; set; } = new List<Error>();
    }
}
