/*
 * Reads reason codes from bHQRC and yields each one as a JSON token: all rows when _keyId is null,
 * or just the row with that KeyID otherwise. GetSqlString builds the text, and GetViewpointObjects
 * binds _keyId as @KeyID.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter.Models.HQ;
using System;
using System.Net.Http;
using System.Runtime.Remoting.Messaging;
using Dapper;
using PriviNia.Core.ApiClient;
using Velrilin.Attachments.JsonUtilities;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq.Expressions;
using Autofac;
using PriviNia.Core;
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.HQ
{
    public class ReasonCodeDataReader : ViewpointDataReaderBase
    {
        private readonly int? _keyId;

        protected override string DataObjectCacheEndpoint => "Viewpoint/hq/1/reasoncode";
        protected override IEnumerable<string> UniqueProperties => new[] { "KeyID" };

        protected override bool AuditCheck()
        {
            return false;
        }

        protected override CompanyConfigSquashed FindChangedRecordParametersViaAudit()
        {
            throw new NotImplementedException();
        }

        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                // The connection stays open while the caller enumerates, because the yield sits
                // inside the using block. JToken.FromObject turns each row object into a JSON
                // object token.
                var objs = conn.QueryUnbuffered<ReasonCode>(GetSqlString(_keyId), new { KeyId = _keyId });
                foreach (var obj in objs)
                {
                    var result = JToken.FromObject(obj);
                    yield return result;
                }
            }
        }

        public static string GetSqlString(int? keyId = null) =>
            $@"{SqlString} 
                {(keyId == null ? string.Empty : "WHERE [KeyID] = @KeyID")}";

        /// <summary>
        /// The ReasonCode column is renamed ReasonCodeId so it fills the model property of that
        /// name.
        /// </summary>
        private static string SqlString =>
            @"SELECT 
                                              [ReasonCode] [ReasonCodeId],
                                              [Description] [Description],
                                              [Notes] [Notes],
                                              [UniqueAttchID] [UniqueAttchId],
                                              [KeyID] [KeyId]
                                            FROM [bHQRC] WITH (NOLOCK) ";

        public ReasonCodeDataReader(ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger, IHttpClientFactory httpClientFactory, ILifetimeScope autofac)
            : base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
        {
        }
    }
}
