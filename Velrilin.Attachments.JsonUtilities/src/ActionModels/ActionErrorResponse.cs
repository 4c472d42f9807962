/*
 * Models the JSON error body returned when an action fails: a code written as its enum name, an
 * optional user-defined code left out when null, and a list of detailed errors.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Velrilin.Attachments.JsonUtilities.ActionModels
{
    public class ActionErrorResponse
    {
        public ActionErrorResponse()
        {
            Errors = new List<DetailedError>();
        }
        public ActionErrorResponse(Exception ex, ActionErrorResponseCode code = ActionErrorResponseCode.UnexpectedError)
        {
            Code = code;
            // Builds a single error whose text puts the code's name and the exception message on
            // separate lines, so ex must not be null.
            Errors = new List<DetailedError> { new DetailedError { Text = "An error was encountered when handling this action: \nCode:" + $"{code}" + " \nMessage: " + ex.Message } };
        }
        [JsonProperty("code")]
        [JsonConverter(typeof(StringEnumConverter))]
        public ActionErrorResponseCode Code { get; set; }
        [JsonProperty("user_defined_code", NullValueHandling = NullValueHandling.Ignore)]
        public string UserDefinedCode { get; set; }
        [JsonProperty("errors")]
        public List<DetailedError> Errors { get; set; }
    }
}
