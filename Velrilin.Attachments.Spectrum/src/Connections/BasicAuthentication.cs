/*
 * Deserialized shape of a basic-authentication connection. One API root URL, authorization id and
 * connection string are shared by every listed company when ConnectionMapper turns it into a
 * SpectrumSystemConfig.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Velrilin.Attachments.Spectrum.Connections
{
    public class BasicAuthentication
    {
        [JsonPropertyName("apiRootUrl")]
        public string ApiRootUrl { get; set; } = null!;

        [JsonPropertyName("authorizationId")]
        public string AuthorizationId { get; set; } = null!;

        [JsonPropertyName("connectionString")]
        public string ConnectionString { get; set; } = null!;

        [JsonPropertyName("companyConfigurations")]
        public List<CompanyConfiguration> CompanyConfigurations { get; set; } = new();
    }
}
