/*
 * Reads frequency codes from bHQFC and yields each row as a JSON token: either the whole table
 * ordered by KeyID, or the one row matching _keyId. GetSqlString builds the text, and
 * GetViewpointObjects binds _keyId as @KeyID and converts rows as they arrive.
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
    public class FrequencyDataReader : ViewpointDataReaderBase
    {
        /// <summary>
        /// Null means every row is read; a value restricts the query to that KeyID.
        /// </summary>
        private readonly int? _keyId;

        protected override string DataObjectCacheEndpoint => "Viewpoint/hq/1/frequency";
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
                // The yield sits inside the using block, so the connection stays open for the
                // whole enumeration and closes when the caller stops iterating.
                var objs = conn.QueryUnbuffered<Frequency>(GetSqlString(_keyId), new { KeyId = _keyId });
                foreach (var obj in objs)
                {
                    var result = JToken.FromObject(obj);
                    yield return result;
                }
            }
        }

        public static string GetSqlString(int? keyId = null)
        {
            return keyId.HasValue ?
                $@"{SqlString}
                        WHERE [KeyID] = @KeyID" :

                $@"{SqlString}
                        ORDER BY [KeyID];";
        }

        /// <summary>
        /// Bracketed identifiers are quoted names. The Frequency column is renamed FrequencyCode so
        /// it lands in the model property of that name. WITH (NOLOCK) reads without taking shared
        /// locks, so rows from uncommitted transactions can appear.
        /// </summary>
        private static string SqlString =>
            @"SELECT [Frequency] [FrequencyCode],
                                                     [Description] [Description],
                                                     [Notes] [Notes],
                                                     [UniqueAttchID] [UniqueAttchId],
                                                     [KeyID] [KeyId]
                                              FROM [bHQFC] WITH (NOLOCK) ";

        public FrequencyDataReader(ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger, IHttpClientFactory httpClientFactory, ILifetimeScope autofac)
            : base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
        {
        }
    }
}
