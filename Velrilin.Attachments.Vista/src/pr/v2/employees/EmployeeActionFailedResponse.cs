/*
 * Response shapes for a failed employee action: a list serialized as "errors", where each item has
 * a Property and a message serialized as "text".
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.pr.v2.employees
{
    public class EmployeeActionFailedResponse
    {
        [JsonProperty("errors")]
        public List<ErrorResponse> ErrorResponses { get; set; }
    }

    public class ErrorResponse
    {
        public string Property { get; set; }

        [JsonProperty("text")]
        public string ErrorText { get; set; }
    }
}
