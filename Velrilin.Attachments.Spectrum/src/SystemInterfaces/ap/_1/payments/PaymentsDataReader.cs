/*
 * Reads every VN_PAYMENT_HISTORY_MC row for one configured company and yields each row to the base
 * reader as a JToken.
 */
using Velrilin.Attachments.Spectrum.ConfigModels;
using GnetLogger;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using static Dapper.SqlMapper;
using System.Data;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1.payments;
	
public class PaymentsDataReader:SpectrumDataReaderBase
{
	public PaymentsDataReader(SpectrumSystemConfig systemConfig, ILogger logger):base(systemConfig,logger)
	{
	}

    protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
    {
        // With no ORDER BY, rows arrive in whatever order SQL Server returns them.
        var rows = QueryToJObjectEnumerable("select * from VN_PAYMENT_HISTORY_MC (nolock) where Company_Code = @CompanyCode",
            new { CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode }, connection);

        // Because this is an iterator method, the query runs only when the caller starts
        // enumerating.
        foreach (var row in rows)
        {
            yield return row;
        }
    }
}
