/*
 * Creates a SqlConnection from a company's configured connection string, leaving opening and
 * disposing it to the caller.
 */
using System.Data.SqlClient;
using Velrilin.Attachments.Spectrum.ConfigModels;

namespace Velrilin.Attachments.Spectrum.Extensions
{
    public static class SpectrumCompanyConfigExtension
    {
        public static SqlConnection GetOpenConnection(this SpectrumCompanyConfig spectrumCompanyConfig)
        {
            return new SqlConnection(spectrumCompanyConfig.ConnectionString);
        }
    }
}
