/*
 * Reads purchase order description lines for one configured company. It selects only company, PO
 * number, detail and description sequences and the text, and the base helper turns each row into a
 * JObject.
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
        public PurchaseOrderDescriptionsDataReader(SpectrumSystemConfig systemConfig, ILogger logger) 
            : base(systemConfig, logger)
        {
        }
        
        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            // Each alias repeats its column name, so the JSON property names match the columns
            // exactly. The company code is bound as the @CompanyCode parameter.
            var query = $@"
                SELECT
                    [Company_Code] [Company_Code],
                    [PO_Number] [PO_Number],
                    [Detail_Sequence] [Detail_Sequence],
                    [Description_Sequence] [Description_Sequence],
                    [Description] [Description]
                FROM [PO_DESCRIPTION_MC] WITH (NOLOCK)
                WHERE Company_Code = @CompanyCode";
            
            return QueryToJObjectEnumerable(query, new { CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode }, connection);
        }
    }
}
