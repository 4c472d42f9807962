/*
 * Supplies the rows for spectrum/po/1/po_headers by passing a company filter to the shared
 * IPurchaseOrderDataReader, which the batch handler also uses to reread headers.
 */
using System.Collections.Generic;
using System.Data;
using ChangeAndDeletionTooling.Extensions;
using Dapper;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using GnetLogger;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.po._1.po_headers
{
    public class PurchaseOrderHeadersDataReader : SpectrumDataReaderBase, IPurchaseOrderHeadersDataReader
    {
        private readonly IPurchaseOrderDataReader _purchaseOrderDataReader;

        public PurchaseOrderHeadersDataReader(SpectrumSystemConfig systemConfig, ILogger logger, IPurchaseOrderDataReader purchaseOrderDataReader) : base(systemConfig, logger)
        {
            _purchaseOrderDataReader = purchaseOrderDataReader;
        }

        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            var dynamicParameters = new DynamicParameters();
            dynamicParameters.Add("@CompanyCode", systemConfigSpectrumCompanyConfig.CompanyCode);
            return _purchaseOrderDataReader.GetSpectrumPurchaseOrderHeaders(dynamicParameters, connection,JsonSerializer);
        }
    }
}
