/*
 * Streams batch header rows from HQBC whose TableName starts with "JC", limited to the configured
 * companies, as JSON objects. GetSqlString appends the filters to the shared SELECT.
 * GetViewpointObjects runs that SQL unbuffered over a connection from the base class and yields
 * one JObject per Batch row while the connection stays open.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using Autofac;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.shared;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.JC
{
    public class JcBatchDataReader : ViewpointDataReaderBase
    {
        /// <summary>
        /// When set, adds a KeyID match on top of the company and table-name filters rather than
        /// replacing them.
        /// </summary>
        private readonly int? _keyId;

        protected override string DataObjectCacheEndpoint => "Viewpoint/jc/1/batch";
        protected override IEnumerable<string> UniqueProperties => new[] { "KeyID" };

        protected override bool AuditCheck() => false;

        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using var conn = GetOpenConnection();
            // Companies expands into the IN list, and KeyID matters only when the key clause is
            // present.
            var reader = conn.QueryUnbuffered<Batch>(GetSqlString(_keyId), new{Companies = companyConfigSquashed.Companies, KeyID = _keyId});
            foreach (var job in reader)
            {
                yield return JObject.FromObject(job);
            }
        }

        public static string GetSqlString(int? keyId = null)
        {
            return string.Concat(SqlString,@" 
                WHERE Co IN @Companies AND batch.TableName LIKE 'JC%'
                ", keyId != null ? "AND KeyID = @KeyID" : string.Empty, @"
                order by KeyID;");
        }

        #region List Builder

        /// <summary>
        /// The LIKE filter added in GetSqlString is the only thing that narrows this table to JC
        /// entries. Aliases such as PrGroup and PrEndDate must match Batch properties to be filled.
        /// </summary>
        private static string SqlString => @"SELECT batch.Co Co,
                                                    batch.Mth Mth,
                                                    batch.BatchId BatchId,
                                                    batch.Source Source,
                                                    batch.TableName TableName,
                                                    batch.InUseBy InUseBy,
                                                    batch.DateCreated DateCreated,
                                                    batch.CreatedBy CreatedBy,
                                                    batch.Status Status,
                                                    batch.Rstrict Rstrict,
                                                    batch.Adjust Adjust,
                                                    batch.PRGroup PrGroup,
                                                    batch.PREndDate PrEndDate,
                                                    batch.DatePosted DatePosted,
                                                    batch.DateClosed DateClosed,
                                                    batch.Notes Notes,
                                                    batch.UniqueAttchID UniqueAttchId,
                                                    batch.KeyID KeyId
                                            FROM HQBC batch WITH (NOLOCK) ";

        #endregion

        public JcBatchDataReader(ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger, IHttpClientFactory httpClientFactory, ILifetimeScope autofac) : base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
        {
        }

    }
}
