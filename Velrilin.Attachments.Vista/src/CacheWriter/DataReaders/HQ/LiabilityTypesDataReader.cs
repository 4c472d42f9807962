/*
 * Streams every row of the bHQLT table, or the single row whose KeyID matches _keyId, out of the
 * Viewpoint database and turns each row into a JSON token. GetViewpointObjects builds its query
 * through GetSqlString. GetSqlString appends either an ordering clause or a key filter to the
 * shared SqlString column list. Dapper maps the aliased columns onto LiabilityTypes objects. The
 * endpoint path and the KeyID unique property are handed to the base class through overrides.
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
    public class LiabilityTypesDataReader : ViewpointDataReaderBase
    {
        private readonly int? _keyId;

        protected override string DataObjectCacheEndpoint { get; } = "Viewpoint/hq/1/liabilitytype";

        protected override IEnumerable<string> UniqueProperties { get; } = new[] {"KeyID"};

        protected override bool AuditCheck() => false;

        protected override CompanyConfigSquashed FindChangedRecordParametersViaAudit()
        {
            throw new System.NotImplementedException();
        }

        public static string GetSqlString(int? keyId = null)
        {
            return $@"{SqlString}
                {(!keyId.HasValue ? "ORDER BY KeyID" : "WHERE KeyID = @KeyID")};";
        }

        /// <summary>
        /// This is an iterator, so the connection opens on the first MoveNext and is closed only
        /// when enumeration ends or the enumerator is disposed. QueryUnbuffered reads rows as they
        /// are yielded rather than loading them all first.
        /// </summary>
        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                var liabilityTypes = conn.QueryUnbuffered<LiabilityTypes>(GetSqlString(_keyId), new { KeyID = _keyId });
                foreach (var liabilityType in liabilityTypes)
                {
                    var jToken = JToken.FromObject(liabilityType);
                    yield return jToken;
                }
            }
        }

        /// <summary>
        /// Aliases give each column the name Dapper maps onto LiabilityTypes, and NOLOCK reads
        /// without taking shared locks.
        /// </summary>
        static private string SqlString =>
            @"SELECT [LiabType] [LiabType],
                                                     [Description] [Description],
                                                     [Notes] [Notes],
                                                     [UniqueAttchID] [UniqueAttchId],
                                                     [KeyID] [KeyId]
                                                FROM [bHQLT] WITH (NOLOCK) ";

        public LiabilityTypesDataReader(ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger, IHttpClientFactory httpClientFactory, ILifetimeScope autofac) : base(systemConfig, organizationContext, logger, httpClientFactory, autofac) { }
    }
}
