/*
 * Reads insurance codes from bHQIC and yields each one as a JSON object. GetSqlString returns
 * either the full table ordered by KeyID or the single row matching _keyId, and
 * GetViewpointObjects binds _keyId as @KeyID.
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
    public class HQInsuranceCodesDataReader : ViewpointDataReaderBase
    {
        /// <summary>
        /// Null selects all rows; a value limits the query to that KeyID.
        /// </summary>
        private int? _keyId;

        protected override string DataObjectCacheEndpoint => "Viewpoint/hq/1/insurancecodes";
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
                // Rows are converted as they are read. The connection opened above stays open
                // until the caller finishes enumerating, because the yield is inside the using
                // block.
                var objs = conn.QueryUnbuffered<HQInsuranceCodes>(GetSqlString(_keyId), new { KeyId = _keyId });
                foreach (var obj in objs)
                {
                    yield return JObject.FromObject(obj);
                }
            }
        }

        /// <summary>
        /// Column aliases repeat the source names so each value maps to the model property of the
        /// same name; UniqueAttchID is renamed UniqueAttchId.
        /// </summary>
        private static string SqlString =>
            @"SELECT InsCode InsCode,
                                                     Description Description,
                                                     Notes Notes,
                                                     UniqueAttchID UniqueAttchId,
                                                     KeyID KeyId
                                           FROM bHQIC WITH (NOLOCK) ";

        /// <summary>
        /// Hands every dependency straight to the base reader.
        /// </summary>
        public HQInsuranceCodesDataReader(ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger, IHttpClientFactory httpClientFactory, ILifetimeScope autofac)
            : base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
        {
        }
    }
}
