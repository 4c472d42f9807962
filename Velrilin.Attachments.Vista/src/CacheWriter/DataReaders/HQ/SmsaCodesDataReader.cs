/*
 * Streams SMSA code rows from the bHQSM table through Dapper into SmsaCodes objects and yields
 * each as a JObject. It reads either the whole table or only the row whose KeyID matches _keyId.
 * GetSqlString adds the optional key filter to the shared column list, and GetViewpointObjects
 * runs it over a connection that stays open for the life of the enumeration.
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
    public class SmsaCodesDataReader : ViewpointDataReaderBase
    {
        private readonly int? _keyId;

        protected override string DataObjectCacheEndpoint { get; } = "Viewpoint/hq/1/smsacode";

        protected override IEnumerable<string> UniqueProperties { get; } = new[] { "KeyID" };

        protected override bool AuditCheck() => false;

        protected override CompanyConfigSquashed FindChangedRecordParametersViaAudit()
        {
            throw new System.NotImplementedException();
        }

        public static string GetSqlString(int? keyId = null)
        {
            return $@"{SqlString} 
                {(!keyId.HasValue ? string.Empty : "WHERE KeyID = @KeyID")}";
        }

        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                var smsaCodes = conn.QueryUnbuffered<SmsaCodes>(GetSqlString(_keyId), new { KeyID = _keyId });
                foreach (var smsaCode in smsaCodes)
                {
                    // JObject.FromObject gives a JObject, which is a JToken, so it fits the
                    // declared return type.
                    yield return JObject.FromObject(smsaCode);
                }
            }
        }

        static private string SqlString =>
            @"SELECT [SMSACode] [SmsaCode],
                                                     [Description] [Description],
                                                     [MinGoal] [MinGoal],
                                                     [FemGoal] [FemGoal],
                                                     [Notes] [Notes],
                                                     [UniqueAttchID] [UniqueAttchId],
                                                     [KeyID] [KeyId]
                                                FROM [bHQSM] WITH (NOLOCK) ";

        public SmsaCodesDataReader(ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger, IHttpClientFactory httpClientFactory, ILifetimeScope autofac) : base(systemConfig, organizationContext, logger, httpClientFactory, autofac) { }
    }
}
