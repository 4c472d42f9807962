/*
 * Reads groups from bHQGP and yields each row as a JSON object, filtered to one KeyID when _keyId
 * has a value. GetSqlString builds the text, and GetViewpointObjects binds _keyId as @KeyID.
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

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.HQ
{
    public class HqGroupDataReader : ViewpointDataReaderBase
    {
        private readonly int? _keyId;

        protected override string DataObjectCacheEndpoint => "Viewpoint/hq/1/group";
        protected override IEnumerable<string> UniqueProperties => new[] { "KeyID" };

        protected override bool AuditCheck()
        {
            return false;
        }

        protected override CompanyConfigSquashed FindChangedRecordParametersViaAudit()
        {
            throw new NotImplementedException();
        }

        public static string GetSqlString(int? keyId = null)
        {
            return $@"{SqlString} 
                {(keyId == null ? string.Empty : "WHERE KeyID = @KeyID")};";
        }

        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                // With no key the text has no @KeyID placeholder, so the bound null is not used.
                // Rows are turned into JSON as they arrive, while the connection stays open.
                var objs = conn.QueryUnbuffered<HqGroup>(GetSqlString(_keyId), new { KeyId = _keyId });
                foreach (var obj in objs)
                {
                    yield return JObject.FromObject(obj);
                }
            }
        }

        /// <summary>
        /// Grp and the other columns keep their own names as aliases so they map onto the model's
        /// properties; only UniqueAttchID changes case.
        /// </summary>
        private static string SqlString =>
            @"SELECT [Grp] [Grp],
                                                     [Description] [Description],
                                                     [Notes] [Notes],
                                                     [UniqueAttchID] [UniqueAttchId],
                                                     [KeyID] [KeyId]
                                              FROM [bHQGP] WITH (NOLOCK) ";

        public HqGroupDataReader(ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger, IHttpClientFactory httpClientFactory, ILifetimeScope autofac)
            : base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
        {
        }
    }
}
