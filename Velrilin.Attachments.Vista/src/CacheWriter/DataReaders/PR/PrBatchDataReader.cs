/*
 * Reads batch header rows from HQBC and yields each as a JSON token for the payroll batch cache
 * endpoint. GetViewpointObjects gets its SQL from GetSqlString, maps rows to Vista.shared.Batch
 * and serializes them one at a time. Without a key, the query keeps the configured companies and
 * only batches whose Source starts with PR. With a key, it matches that KeyID alone.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.PR
{
    public class PrBatchDataReader : ViewpointDataReaderBase
    {
        /// <summary>
        /// Chooses the query form. It is an int? but is passed to GetSqlString's long? parameter
        /// through implicit widening.
        /// </summary>
        private int? _keyId;

        public PrBatchDataReader(ViewpointSystemConfig systemConfig, 
            IOrganizationContext organizationContext, 
            ILogger logger,
            System.Net.Http.IHttpClientFactory httpClientFactory, Autofac.ILifetimeScope autofac) 
            : base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
        {
        }

        /// <summary>
        /// Relative cache endpoint for payroll batch records, under the same Viewpoint/pr/1 prefix
        /// as the other payroll readers.
        /// </summary>
        protected override string DataObjectCacheEndpoint => "Viewpoint/pr/1/batch";
        protected override IEnumerable<string> UniqueProperties => new []{"KeyID"};

        protected override bool AuditCheck()
        {
            return false;
        }

        protected override CompanyConfigSquashed FindChangedRecordParametersViaAudit()
        {
            throw new System.NotImplementedException();
        }

        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // Declared inside an iterator, so the connection stays open until enumeration ends or
            // the enumerator is disposed.
            using var conn = GetOpenConnection();
            // Companies binds to @Companies for the IN list and KeyID to @KeyID; both are supplied
            // whichever SQL form GetSqlString returns.
            var batches = conn.QueryUnbuffered<Vista.shared.Batch>(GetSqlString(_keyId), new { companyConfigSquashed.Companies, KeyID = _keyId});

            foreach (var batch in batches)
            {
                yield return JToken.FromObject(batch);
            }
        }

        internal static string GetSqlString(long? keyId = null) {
            if(keyId == null)
                return $@"{SqlString}
                        WHERE Co IN @Companies AND batch.Source like 'PR%'
                                    order by KeyID";

            return $@"{SqlString}
                    WHERE KeyID = @KeyID
                                    order by KeyID";
        }

        /// <summary>
        /// Shared select list and FROM clause, with columns aliased to Batch property names; the
        /// embedded \r\n sequences only add line breaks and indentation to the SQL text. NOLOCK
        /// lets the read proceed without waiting on writers' locks.
        /// </summary>
        private static string SqlString => "SELECT batch.Co Co,\r\n                                                     batch.Mth Mth,\r\n                                                     batch.BatchId BatchId,\r\n                                                     batch.Source Source,\r\n                                                     batch.TableName TableName,\r\n                                                     batch.InUseBy InUseBy,\r\n                                                     batch.DateCreated DateCreated,\r\n                                                     batch.CreatedBy CreatedBy,\r\n                                                     batch.Status Status,\r\n                                                     batch.Rstrict Rstrict,\r\n                                                     batch.Adjust Adjust,\r\n                                                     batch.PRGroup PrGroup,\r\n                                                     batch.PREndDate PrEndDate,\r\n                                                     batch.DatePosted DatePosted,\r\n                                                     batch.DateClosed DateClosed,\r\n                                                     batch.Notes Notes,\r\n                                                     batch.UniqueAttchID UniqueAttchId,\r\n                                                     batch.KeyID KeyId\r\n                                            FROM HQBC batch WITH (NOLOCK) ";
    }
    }
