/*
 * Reads hold codes from bHQHC and yields each row as a JSON object. With no _keyId every row comes
 * back ordered by KeyID; otherwise only the row whose KeyID equals it is returned.
 */
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter.Models.HQ;
using System;
using System.Net.Http;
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
    public class HoldCodesDataReader : ViewpointDataReaderBase
    {
        private readonly int? _keyId;

        protected override string DataObjectCacheEndpoint => "Viewpoint/hq/1/holdcode";
        protected override IEnumerable<string> UniqueProperties => new[] { "KeyID" };

        protected override bool AuditCheck()
        {
            return false;
        }

        protected override CompanyConfigSquashed FindChangedRecordParametersViaAudit()
        {
            throw new NotImplementedException();
        }

        public static string GetSqlString(int? keyId = null) =>
            keyId == null
                ? $@"{SqlString}
                    ORDER BY KeyID;"
                : $@"{SqlString}
                    WHERE KeyID = @KeyID";

        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                // The connection opened above stays open while the caller enumerates, because the
                // yield is inside the using block, and it is disposed when iteration ends.
                var objs = conn.QueryUnbuffered<HoldCodes>(GetSqlString(_keyId), new { KeyId = _keyId });
                foreach (var obj in objs)
                {
                    yield return JObject.FromObject(obj);
                }
            }
        }

        /// <summary>
        /// Aliases keep the source names, except UniqueAttchID becomes UniqueAttchId, to line up
        /// with the model's properties.
        /// </summary>
        private static string SqlString =>
            @"SELECT [HoldCode] [HoldCode],
                                                     [Description] [Description],
                                                     [Notes] [Notes],
                                                     [UniqueAttchID] [UniqueAttchId],
                                                     [KeyID] [KeyId]
                                              FROM [bHQHC] WITH (NOLOCK) ";

        public HoldCodesDataReader(ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger, IHttpClientFactory httpClientFactory, ILifetimeScope autofac)
            : base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
        {
        }
    }
}
