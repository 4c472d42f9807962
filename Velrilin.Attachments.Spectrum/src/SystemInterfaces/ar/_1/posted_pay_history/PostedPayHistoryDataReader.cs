/*
 * Reads a company's posted payment and adjustment history rows from CR_PAY_ADJUST_HISTORY_MC and
 * returns each row unchanged as one JSON object.
 */
using Velrilin.Attachments.Spectrum.ConfigModels;
using GnetLogger;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Data;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.posted_pay_history
{
    public class PostedPayHistoryDataReader : SpectrumDataReaderBase
    {
        public PostedPayHistoryDataReader(SpectrumSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            // Rows are ordered by company, customer, invoice or transaction, payment number,
            // reference number and transaction type, so all history for one invoice comes back
            // together. WITH (NOLOCK) reads without waiting on locks.
            return QueryToJObjectEnumerable(@"SELECT 
                            * 
                        FROM 
                            CR_PAY_ADJUST_HISTORY_MC WITH (NOLOCK)
                        WHERE 
                            Company_Code = @CompanyCode
                        ORDER BY
                            Company_Code, 
                            Customer_Code, 
                            Invoice_Or_Transaction, 
                            Payment_Number, 
                            Reference_Number, 
                            Transaction_Type", new {CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode}, 
                            connection);
        }
    }
}
