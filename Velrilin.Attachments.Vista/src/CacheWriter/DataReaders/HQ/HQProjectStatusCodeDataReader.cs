/*
 * Reads project status codes from vHQProjectStatusCodes and yields each one as a JSON object:
 * either all rows ordered by KeyID, or just the one matching _keyId. GetSqlString builds the text,
 * and GetViewpointObjects binds _keyId as @KeyID and converts each row as it arrives.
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
    public class HQProjectStatusCodeDataReader : ViewpointDataReaderBase
    {
        private int? _keyId;

        protected override string DataObjectCacheEndpoint => "Viewpoint/hq/1/projectstatuscode";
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
            return keyId.HasValue ?
                $@"{SqlString}
                        WHERE KeyID = @KeyID" :

                $@"{SqlString}
                        ORDER BY KeyID;";
        }

        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                // With a null _keyId the text has no @KeyID placeholder, so the bound value is
                // ignored. The connection stays open until the caller stops enumerating.
                var objs = conn.QueryUnbuffered<HQProjectStatusCode>(GetSqlString(_keyId), new { KeyId = _keyId });
                foreach (var obj in objs)
                {
                    yield return JObject.FromObject(obj);
                }
            }
        }

        /// <summary>
        /// Rows are ordered by KeyID, not by StatusOrder; StatusOrder is only copied into the
        /// model, along with ActiveLookup.
        /// </summary>
        private static string SqlString =>
            @"SELECT ProjectStatusCode ProjectStatusCode,
                                                     Description Description,
                                                     ActiveLookup ActiveLookup,
                                                     StatusOrder StatusOrder,
                                                     UniqueAttchID UniqueAttchId,
                                                     KeyID KeyId
                                              FROM vHQProjectStatusCodes WITH (NOLOCK) ";

        /// <summary>
        /// Forwards every dependency to the base reader.
        /// </summary>
        public HQProjectStatusCodeDataReader(ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger, IHttpClientFactory httpClientFactory, ILifetimeScope autofac)
            : base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
        {
        }
    }
}
