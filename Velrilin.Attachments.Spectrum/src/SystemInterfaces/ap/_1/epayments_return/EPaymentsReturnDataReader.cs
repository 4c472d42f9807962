/*
 * Reads e-payment return rows for one company and yields them unchanged, with no child joins.
 * select * passes every column of the view through, so the output shape follows the view's
 * columns.
 */
using System.Collections.Generic;
using System.Data;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1.epayments_return
{
    public class EPaymentsReturnDataReader : SpectrumDataReaderBase
    {
        /// <summary>
        /// Unlike the invoice readers, this reader takes no BasicAuthentication argument.
        /// </summary>
        public EPaymentsReturnDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger) { }


        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            var headers = QueryToJObjectEnumerable("select * from VN_EPAYMENTS_RETURN_DATA_MC (nolock) where Company_Code = @CompanyCode", 
                new { systemConfigSpectrumCompanyConfig.CompanyCode }, connection);

            foreach (var h in headers)
                yield return h;
        }
    }
}
