/*
 * Streams earning-type rows from bHQET and yields each one as a JSON token: either all rows
 * ordered by KeyID, or the single row whose KeyID equals _keyId. GetSqlString picks the clause,
 * and GetViewpointObjects binds _keyId as the @KeyID parameter.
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
    public class EarnTypeDataReader : ViewpointDataReaderBase
    {
        private int? _keyId;

        protected override string DataObjectCacheEndpoint => "Viewpoint/hq/1/earntype";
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
                // When _keyId is null the SQL has no @KeyID placeholder, so the bound value goes
                // unused. Rows are read while the connection is still open, because the yield sits
                // inside the using block.
                var objs = conn.QueryUnbuffered<EarnType>(GetSqlString(_keyId), new {KeyId = _keyId});
                foreach (var obj in objs)
                {
                    yield return JToken.FromObject(obj);
                }
            }
        }

        /// <summary>
        /// Aliases make the result columns match the model's property names; for example, EarnType
        /// comes back as EarningType. The trailing space keeps the appended clause apart from the
        /// table hint.
        /// </summary>
        private static string SqlString =>
            @"SELECT EarnType EarningType,
                                                    Description Description,
                                                    Notes Notes,
                                                    UniqueAttchID UniqueAttchId,
                                                    KeyID KeyId,
                                                    AnnualLimit AnnualLimit
                                              FROM bHQET WITH (NOLOCK) ";

        public EarnTypeDataReader(ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger, IHttpClientFactory httpClientFactory, ILifetimeScope autofac) 
            : base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
        {
        }
    }
}
