/*
 * Reads batch control rows from the HQBC table and streams each one out as a JSON object.
 * GetViewpointObjects runs the SQL from GetSqlString, which appends a filter and sort to the
 * shared column list in SqlString. It maps each row to a Batch and converts it with
 * JObject.FromObject.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Autofac;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.shared;
using System.Net.Http;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.PO
{
    public class PoBatchDataReader : ViewpointDataReaderBase
    {
        /// <summary>
        /// Passed to GetSqlString and as the KeyId query parameter; when null, the query selects by
        /// company and source instead of by a single key.
        /// </summary>
        private readonly int? _keyId;

        protected override string DataObjectCacheEndpoint => "Viewpoint/po/1/po_batch";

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
            // The connection is opened inside an iterator, so it stays open while the caller
            // enumerates and is disposed only when enumeration ends or the enumerator is disposed.
            using (var conn = GetOpenConnection())
            {
                var batchs = conn.QueryUnbuffered<Batch>(GetSqlString(_keyId), new { Companies = companyConfigSquashed.Companies, KeyId = _keyId });

                foreach (var batch in batchs)
                {
                    yield return JObject.FromObject(batch);
                }
            }
        }

        public static string GetSqlString(long? keyId = null)
        {
            if (keyId == null)
            {
                return $@"{SqlString}
                        WHERE batch.Co IN @Companies AND batch.Source like 'PO%'
                        order by batch.KeyID";
            }

            return $@"{SqlString}
                        WHERE batch.KeyID = @KeyID
                        order by batch.KeyID";
        }

        /// <summary>
        /// Columns are aliased to the mapped property names, and the trailing space lets
        /// GetSqlString append its WHERE clause directly; NOLOCK reads without taking shared locks,
        /// so uncommitted rows can appear.
        /// </summary>
        private static string SqlString
        {
            get
            {
                return @"SELECT batch.Co Co,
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
            }
        }

        public PoBatchDataReader(ViewpointSystemConfig systemConfig,
            IOrganizationContext organizationContext,
            ILogger logger,
            IHttpClientFactory httpClientFactory,
            ILifetimeScope autofac) : base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
        {
        }
    }
}
