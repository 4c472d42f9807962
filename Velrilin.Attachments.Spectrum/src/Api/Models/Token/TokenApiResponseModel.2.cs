/*
 * Holds the fields of a token endpoint reply, each mapped from its snake_case JSON name, plus an
 * error result. The error result is set and read only through the two methods and is never filled
 * from the JSON.
 */
using Velrilin.Attachments.Spectrum.ConfigModels;
using System.Collections.Generic;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using PriviNia.Core.ApiClient;
using GnetLogger;
using System.Net.Http;
using Newtonsoft.Json.Linq;


namespace Velrilin.Attachments.Spectrum.Api.Models.Token
{
    public class TokenApiResponseModel
    {
        [SensitiveData]
        [Title("Access Token")]
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        /// <summary>
        /// Kept as a string; Json.NET turns a numeric expires_in such as 3600 into "3600".
        /// </summary>
        [Title("Expires in")]
        [JsonProperty("expires_in")]
        public string ExpiresIn { get; set; }

        [Title("Token Type")]
        [JsonProperty("token_type")]
        public string TokenType { get; set; }

        [Title("Scope")]
        [JsonProperty("scope")]
        public string Scope { get; set; }
       
        private ActionErrorResponseV1 ErrorResult;

        /// <summary>
        /// Each call replaces any earlier error with a single Bad Request entry whose source is
        /// Company and whose text is the given message.
        /// </summary>
        public void SetErrorResult(string text)
        {
            ErrorResult = new ActionErrorResponseV1
            {
                Code = "Bad Request",
                Errors = new List<ActionError>
                {
                    new ActionError
                    {
                        Source = new List<string> { "Company" },
                        Text = text,
                    }
                },
            };
        }

        /// <summary>
        /// Returns null until SetErrorResult has been called.
        /// </summary>
        public ActionErrorResponseV1 GetErrorResult()
        {
            return ErrorResult;
        }


    }
}
