/*
 * Reads every bank account row for one configured company from BR_BANK_ACCOUNT_MC. The shared base
 * reader then turns the rows into the JSON tokens for the spectrum/cm/1/bank_accounts object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Dapper;
using Velrilin.Attachments.Spectrum.ConfigModels;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.cm._1.bank_accounts
{
    public class BankAccountsDataReader : SpectrumDataReaderBase
    {
        public BankAccountsDataReader(
            SpectrumSystemConfig systemConfig, 
            GnetLogger.ILogger? logger) 
            : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<Newtonsoft.Json.Linq.JToken> GetSpectrumObjects(
            SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, 
            IDbConnection connection)
        {
            // NOLOCK reads without taking shared locks. All columns are selected, which includes
            // Company_Code and Bank_Account_Code, the two columns the cache writer's key resolver
            // reads.
            var query = @"SELECT * FROM BR_BANK_ACCOUNT_MC WITH (NOLOCK) WHERE Company_Code = @CompanyCode";

            return QueryToJObjectEnumerable(query, new { CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode }, connection);
        }
    }
}
