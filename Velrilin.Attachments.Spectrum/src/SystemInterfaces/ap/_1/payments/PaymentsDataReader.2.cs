/*
 * Streams each payment history row for the configured company as a JSON token, reading without
 * locks.
 */
using System.Collections.Generic;
using System.Data;
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1.payments
{
    public class PaymentsDataReader : SpectrumDataReaderBase
    {

    	public PaymentsDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger)
    	{
        }
        
       
        
        /// <summary>
        /// Because the method uses yield, the query runs only when the result is enumerated, so the
        /// connection passed in must still be open at that time.
        /// </summary>
        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
	        // The company code from the company config is bound to @CompanyCode.
	        var payments = QueryToJObjectEnumerable(@"select * from VN_PAYMENT_HISTORY_MC (nolock) where Company_Code = @CompanyCode", new { CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode }, connection);
	        foreach (var payment in payments)
	        {
		        yield return payment;
	        }
        }
    }
}
