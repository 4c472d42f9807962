/*
 * Reads ordered, received and outstanding amounts for one company's purchase orders from
 * PO_INQUIRY_V_MC and returns each row as a JSON record for spectrum/po/1/po_inquiries.
 */
using System.Collections.Generic;
using System.Data;
using ChangeAndDeletionTooling.Extensions;
using Dapper;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using GnetLogger;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.po._1.po_inquiries
{
    public class PurchaseOrderInquiriesDataReader : SpectrumDataReaderBase
    {
        public PurchaseOrderInquiriesDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger)
        {
        }

        /// <summary>
        /// Line_Extension_List1 and Received_Extension are aliased to Ordered and Received, so the
        /// records carry those names. Company_Code and PO_Number form the inquiry key in
        /// PoCacheWriter. The NOLOCK hint allows rows from uncommitted transactions to appear.
        /// </summary>
        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            var sql = @"SELECT [Company_Code],
                               [PO_Number], 
                               [Line_Extension_List1] AS Ordered, 
                               [Received_Extension] AS Received, 
                               [Outstanding]
              FROM [PO_INQUIRY_V_MC] WITH (NOLOCK)
              WHERE Company_Code = @CompanyCode";
            return QueryToJObjectEnumerable(sql,new {systemConfigSpectrumCompanyConfig.CompanyCode}, connection);
        }
    }
}
