/*
 * Reads purchase-order description rows for one company from PO_DESCRIPTION_MC and returns each
 * row as a JSON record for the spectrum/po/1/po_descriptions object.
 */
using System.Collections.Generic;
using System.Data;
using Dapper;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using GnetLogger;
using ChangeAndDeletionTooling.Extensions;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.po._1.po_descriptions
{
    public class PurchaseOrderDescriptionsDataReader : SpectrumDataReaderBase
    {
        public PurchaseOrderDescriptionsDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig,
            IDbConnection connection)
        {
            const string sql = @"SELECT [Company_Code],
                               [PO_Number], 
                               [PO_Type],
                               [Detail_Sequence],
							   [Description_Sequence],
							   [Description_Text]
              FROM [PO_DESCRIPTION_MC] WITH (NOLOCK)
              WHERE Company_Code = @CompanyCode";

            return QueryToJObjectEnumerable(sql, new {systemConfigSpectrumCompanyConfig.CompanyCode}, connection);
        }
    }
}
