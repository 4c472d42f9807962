/*
 * Loads payment terms from the bHQPT table, maps each row onto a PaymentTerms object and
 * serializes it to a JToken. It reads either the whole table ordered by KeyID or the single row
 * whose KeyID equals _keyId. GetSqlString joins the shared column list to the chosen tail clause.
 * GetViewpointObjects runs that query with Dapper over a connection from the base class and yields
 * one token per row. The company configuration passed in is not used for filtering.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using Autofac;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter.Models.HQ;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Net.Http;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.HQ
{
    public class PaymentTermsDataReader : ViewpointDataReaderBase
    {
        private readonly int? _keyId;

        protected override string DataObjectCacheEndpoint { get; } = "Viewpoint/hq/1/paymentterms";

        protected override IEnumerable<string> UniqueProperties { get; } = new[] {"KeyID"};

        protected override bool AuditCheck() => false;

        protected override CompanyConfigSquashed FindChangedRecordParametersViaAudit()
        {
            throw new System.NotImplementedException();
        }

        public static string GetSqlString(int? keyId = null)
        {
            if (!keyId.HasValue)
            {
                return $@"{SqlString}
                    ORDER BY KeyID;";
            }
            return $@"{SqlString}
                    WHERE KeyID = @KeyID";
        }

        /// <summary>
        /// Rows are streamed, since QueryUnbuffered hands over each PaymentTerms as it is read.
        /// Because this is an iterator, the using block keeps the connection open until the caller
        /// finishes or disposes the enumeration.
        /// </summary>
        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                var paymentTerms = conn.QueryUnbuffered<PaymentTerms>(GetSqlString(_keyId), new { KeyID = _keyId });
                foreach (var paymentTerm in paymentTerms)
                {
                    var jToken = JToken.FromObject(paymentTerm);
                    yield return jToken;
                }
            }
        }

        static private string SqlString =>
            @"SELECT [PayTerms] [PayTerms],
                                                     [Description] [Description],
                                                     [DiscOpt] [DiscOpt],
                                                     [DaysTillDisc] [DaysTillDisc],
                                                     [DiscDay] [DiscDay],
                                                     [DueOpt] [DueOpt],
                                                     [DaysTillDue] [DaysTillDue],
                                                     [DueDay] [DueDay],
                                                     [CutOffDay] [CutOffDay],
                                                     [DiscRate] [DiscRate],
                                                     [MatlDisc] [MatlDisc],
                                                     [Notes] [Notes],
                                                     [UniqueAttchID] [UniqueAttchId],
                                                     [RollAheadTwoMonths] [RollAheadTwoMonths],
                                                     [KeyID] [KeyId]
                                                FROM [bHQPT] WITH (NOLOCK) ";

        public PaymentTermsDataReader(ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger, IHttpClientFactory httpClientFactory, ILifetimeScope autofac) : base(systemConfig, organizationContext, logger, httpClientFactory, autofac) { }
    }
}
