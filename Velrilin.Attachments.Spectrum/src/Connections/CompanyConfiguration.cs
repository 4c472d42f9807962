/*
 * Names one company, by code, that a connection definition should configure.
 */
using PriviNia.Core.ConfigModels;
using System.Text.Json.Serialization;

namespace Velrilin.Attachments.Spectrum.Connections
{
    public class CompanyConfiguration
    {
        [JsonPropertyName("companyCode")]
        public string CompanyCode { get; set; } = null!;
    }
}
