/*
 * Holds the JSON body of a failed customer add: a list of errors, each of which carries one
 * message string.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Velrilin.Attachments.Vista.ActionProcessor.Model.AR.Customers
{
    public class AddFailure
    {
        [JsonProperty("errors")]
        public IEnumerable<ErrorResult> Errors { get; set; }

        public class ErrorResult
        {
            [JsonProperty("message")]
            public string Message { get; set; }
        }
    }
}
