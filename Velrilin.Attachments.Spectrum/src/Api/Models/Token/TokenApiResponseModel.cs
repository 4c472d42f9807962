/*
 * Holds the fields of a token endpoint's JSON reply, mapped by JsonProperty to their snake_case
 * names, plus an optional error set by the caller. SetErrorResult stores a Bad Request error
 * attributed to the Company source. GetErrorResult hands that error back and returns null until
 * SetErrorResult has been called.
 */
using System.Collections.Generic;
using PriviNia.Core;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Spectrum.Api.Models.Token;

public class TokenApiResponseModel
{
    [TitleAttribute("Access Token")]
    [SensitiveData]
    [JsonProperty("access_token")]
    public string AccessToken { get; set; }

    /// <summary>
    /// This is kept as a string, so the lifetime is not parsed into a number here.
    /// </summary>
    [TitleAttribute("Expires in")]
    [JsonProperty("expires_in")]
    public string ExpiresIn { get; set; }

    [TitleAttribute("Token Type")]
    [JsonProperty("token_type")]
    public string TokenType { get; set; }

    [TitleAttribute("Scope")]
    [JsonProperty("scope")]
    public string Scope { get; set; }

    /// <summary>
    /// Being a private field, it is ignored by JSON serialization and is reached only through the
    /// two methods below.
    /// </summary>
    private ActionErrorResponseV1 ErrorResult;
    /// <summary>
    /// Each call replaces any earlier error, and the new one holds a single entry with the given
    /// text.
    /// </summary>
    public void SetErrorResult(string text)
    {
        ErrorResult = new ActionErrorResponseV1()
        {
            Code = "Bad Request",
            Errors = new List<ActionError>()
            {
                new()
                {
                    Source = new() {"Company"},
                    Text = text
                }
            }
        };
    }

    public ActionErrorResponseV1 GetErrorResult()
    {
        return ErrorResult;
    }
}
