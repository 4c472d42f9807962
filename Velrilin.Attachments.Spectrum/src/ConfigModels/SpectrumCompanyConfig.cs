/*
 * Describes one Spectrum company: its code, database connection string, authorization id, starting
 * cache write job id and nested API credentials. Entries are found by company code through
 * GetCompanyConfig.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;
using System.Text.Json.Serialization;

namespace Velrilin.Attachments.Spectrum.ConfigModels
{
    public class SpectrumCompanyConfig
    {
        [Title("Company Code")]
        public string CompanyCode { get; set; } = null!;


        /// <summary>
        /// Both connection mappings reset this to 0.
        /// </summary>
        [Title("Starting Cache Write Job Id")]
        public int MinimumJobId { get; set; }

        [Title("Database Connection String")]
        [SensitiveData]
        public string ConnectionString { get; set; } = null!;

        [Title("Data Exchange Authorization Id")]
        public string AuthorizationId { get; set; } = null!;

        [Title("API Credentials")]
        public SpectrumBearerCredentials ApiBearerCredentials { get; set; } = null!;
    }
}
