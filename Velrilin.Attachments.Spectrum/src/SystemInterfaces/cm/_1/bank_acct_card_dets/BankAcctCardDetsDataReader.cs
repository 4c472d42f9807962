/*
 * Reads every card detail row for one configured company from BR_CARD_ACCOUNT_DETAIL_MC. The base
 * reader turns the rows into JSON tokens for spectrum/cm/1/bank_acct_card_dets.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Dapper;
using Velrilin.Attachments.Spectrum.ConfigModels;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.cm._1.bank_acct_card_dets
{
    public class BankAcctCardDetsDataReader : SpectrumDataReaderBase
    {
        public BankAcctCardDetsDataReader(
            SpectrumSystemConfig systemConfig, 
            GnetLogger.ILogger? logger) 
            : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<Newtonsoft.Json.Linq.JToken> GetSpectrumObjects(
            SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, 
            IDbConnection connection)
        {
            // All columns are selected, which includes Company_Code, Bank_Account_Code and
            // Card_Number, the three columns the cache writer's key resolver for this object
            // reads.
            var query = @"SELECT * FROM BR_CARD_ACCOUNT_DETAIL_MC WITH (NOLOCK) WHERE Company_Code = @CompanyCode";

            return QueryToJObjectEnumerable(query, new { CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode }, connection);
        }
    }
}
