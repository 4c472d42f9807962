/*
 * Reads the sales tax master rows of one company as JSON objects, sorted by sales tax code, with
 * no child data attached.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using System.Collections.Generic;
using System.Data;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.sales_taxes
{

    public class SalesTaxesDataReader : SpectrumDataReaderBase
    {
        public SalesTaxesDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger, null)
        {
        }

        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            // Every column of the table is passed through as returned; the company code comes from
            // the company settings passed in.
            const string sql = @"SELECT * FROM CR_SALES_TAX_MASTER_MC WITH (NOLOCK) WHERE Company_Code = @CompanyCode ORDER BY Company_Code, Sales_Tax_Code";
            return QueryToJObjectEnumerable(sql, new { CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode }, connection);
        }
    }

}
