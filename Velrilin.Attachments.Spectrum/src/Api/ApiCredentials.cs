/*
 * Holds the connection settings for one company; each Title attribute labels its property in the
 * service configuration schema.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Spectrum.Api
{
    public class ApiCredentials
    {
        [Title("Company Code")]
        public string CompanyCode { get; set; }
        [Title("Auth ID")]
        public string AuthId { get; set; }
        [Title("Spectrum Api Endpoint")]
        public string ApiBaseUrl { get; set; }
    }
}
