/*
 * Reads the PO_DESCRIPTION_MC rows for the configured company and returns each one as a JSON
 * object with five properties.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using System.Collections.Generic;
using System.Data;


namespace Velrilin.Attachments.Spectrum.SystemInterfaces.po._1.po_descriptions
{
    public class PurchaseOrderDescriptionsDataReader : SpectrumDataReaderBase
    {
        public PurchaseOrderDescriptionsDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            // Each column is aliased to its own name, which fixes the JSON property names here,
            // and columns outside this list are not returned. NOLOCK reads without shared locks,
            // so uncommitted rows can appear.
            const string sql = @"
                SELECT
                    [Company_Code] [Company_Code],
                    [PO_Number] [PO_Number],
                    [Detail_Sequence] [Detail_Sequence],
                    [Description_Sequence] [Description_Sequence],
                    [Description] [Description]
                FROM [PO_DESCRIPTION_MC] WITH (NOLOCK)
                WHERE Company_Code = @CompanyCode";

            return QueryToJObjectEnumerable(sql, new { CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode }, connection);
        }
    }
}
