/*
 * Reads purchase order detail records for one configured Spectrum company. The base reader calls
 * GetSpectrumObjects with that company's settings and a connection. This class only scopes the
 * query by company code, then passes it to the shared purchase order reader along with the base
 * class's JsonSerializer.
 */
using System.Collections.Generic;
using System.Data;
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.po._1.po_details
{
    public class PurchaseOrderDetailsDataReader : SpectrumDataReaderBase
    {
        private readonly IPurchaseOrderDataReader _purchaseOrderDataReader;

        public PurchaseOrderDetailsDataReader(SpectrumSystemConfig systemConfig, ILogger logger,
            IPurchaseOrderDataReader purchaseOrderDataReader)
            : base(systemConfig, logger)
        {
            _purchaseOrderDataReader = purchaseOrderDataReader;
        }

        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig,
            IDbConnection connection)
        {
            var queryDynamicParameters = new DynamicParameters();
            queryDynamicParameters.Add("@CompanyCode", systemConfigSpectrumCompanyConfig.CompanyCode);
            return _purchaseOrderDataReader.GetSpectrumPurchaseOrderDetails(
                queryDynamicParameters, connection, JsonSerializer);
        }
    }
}
