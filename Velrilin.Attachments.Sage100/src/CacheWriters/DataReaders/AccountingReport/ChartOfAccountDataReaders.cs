/*
 * Reads the general ledger account table lgract through Dapper and yields each row, mapped to
 * ChartOfAccount, as a JSON token for the cache base class; an Idnum set by the second constructor
 * limits the read to one account.
 */
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage100.CacheWriters.Models.AccountingReport;
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.Extensions;
using System.Collections.Generic;

namespace Velrilin.Attachments.Sage100.CacheWriters.DataReaders.AccountingReport
{
    public class ChartOfAccountDataReaders : Sage100DataReaderBase
    {

        private readonly Sage100SystemConfig _systemConfig;

        public ChartOfAccountDataReaders(Sage100CacheWriterConfig config, Sage100SystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger)
            : base(config, systemConfig, organizationContext, logger)
        {
            _systemConfig = systemConfig;
        }

        /// <summary>
        /// A null, empty or whitespace idnum still reads every account, because GetSqlString tests
        /// it with IsNullOrWhiteSpace.
        /// </summary>
        public ChartOfAccountDataReaders(Sage100CacheWriterConfig config, Sage100SystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger, string idnum)
            : base(config, systemConfig, organizationContext, logger)
        {
            _systemConfig = systemConfig;
            Idnum = idnum;
        }

        public override string DataObjectCacheEndpoint => "sage100/accountingreport/1/chartofaccounts";
        protected override IEnumerable<string> UniqueProperties => new List<string> { "_idnum" };

        /// <summary>
        /// Iterator: the connection opens and the query runs only once enumeration starts, and the
        /// connection is closed when enumeration ends.
        /// </summary>
        protected override IEnumerable<JToken> GetSage100Objects()
        {
            using (var conn = _systemConfig.GetOpenConnection())
            {
                var chartOfAccounts = conn.Query<ChartOfAccount>(GetSqlString(Idnum), new { idnum = Idnum });

                foreach (var chartOfAccount in chartOfAccounts)
                {
                    yield return JToken.FromObject(chartOfAccount);

                }

            }
        }

        #region Sql 

        /// <summary>
        /// The default is an empty string, and any blank value means no filter; for example, "  "
        /// gives the bare SELECT. No ORDER BY is appended in either case, so the full list comes
        /// back in whatever order SQL Server returns it.
        /// </summary>
        public static string GetSqlString(string idnum = "")
        {
            return $@"{SqlString} 
            {(string.IsNullOrWhiteSpace(idnum) ? string.Empty : "WHERE _idnum = @idnum")}";
        } 

        /// <summary>
        /// Exposed as a property, but it returns the same literal on every access. Aliases must
        /// match ChartOfAccount property names for Dapper to fill them; here _idnum is selected as
        /// Idnum and the audit columns are capitalized.
        /// </summary>
        public static string SqlString => @"SELECT [_idnum] [Idnum],
                                                    [recnum] [AccountId],
                                                    [shtnme] [Short_Name],
                                                    [lngnme] [Account_Name],
                                                    [subact] [Subsidiary_Type],
                                                    [sumact] [Summary_Account],
                                                    [csttyp] [Cost_Type],
                                                    [begbal] [Beginning_Balance],
                                                    [endbal] [Ending_Balance],
                                                    [nxtchk] [LastCheck],
                                                    [nxtdep] [LastDeposit],
                                                    [strbal] [Starting_Balance],
                                                    [acttyp] [Account_Type],
                                                    [dbtcrd] [DebitOrCredit],
                                                    [ntetxt] [Notes],
                                                    [jobsub] [Job_As_Subaccount],
                                                    [iscrcd] [Is_Credit_Card_Account],
                                                    [insdte] [Insdte],
                                                    [insusr] [Insusr],
                                                    [upddte] [Upddte],
                                                    [updusr] [Updusr]
                                               FROM [lgract] WITH (NOLOCK) ";

        #endregion
    } 
}
