/*
 * Reads batch header rows from HQBC whose Source is 'SL Change' and yields each as a JToken for
 * the endpoint in DataObjectCacheEndpoint. GetViewpointObjects loops over the configured
 * companies, opening one connection per company and running the query from GetSqlString with that
 * company bound as @Co. GetSqlString appends a company-and-source filter to the shared column list
 * and adds a KeyID match when a key is supplied. Rows are keyed by KeyID, and AuditCheck returns
 * false.
 */
using System;
using System.Collections.Generic;
using Autofac;
using Dapper;
using GnetLogger;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Net.Http;
using PriviNia.Core;
using PriviNia.Core.ApiClient;
using Velrilin.Attachments.Vista.shared;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.SL
{
    public class ChangeOrderBatchesDataReader : ViewpointDataReaderBase
    {
        private readonly int? _keyId;
        protected override string DataObjectCacheEndpoint => "Viewpoint/sl/1/change_order_batches";

        protected override IEnumerable<string> UniqueProperties
        {
            get { return new[] { "KeyID" }; }
        }

        public ChangeOrderBatchesDataReader(ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext,
            ILogger logger, IHttpClientFactory httpClientFactory, ILifetimeScope autofac) 
            : base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
        {
        }

        protected override bool AuditCheck()
        {
            return false;
        }

        protected override CompanyConfigSquashed FindChangedRecordParametersViaAudit()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Query runs with Dapper's default buffering, so each company's full result is read into
        /// memory before its first row is yielded. The connection is still disposed only after the
        /// caller moves past that company's last row.
        /// </summary>
        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {

            foreach (var company in companyConfigSquashed.Companies)
            {
                using (var conn = GetOpenConnection())
                {
                    var batches = conn.Query<Batch>(GetSqlString(_keyId), new { Co = company, KeyID = _keyId});
                    foreach (var batch in batches)
                    {
                        var jToken = JToken.FromObject(batch);
                        yield return jToken;
                    }
                }
            }
        }

        public static string GetSqlString(int? keyId = null)
        {
            if(!keyId.HasValue)
            {
                return SqlString + @"
                        WHERE batch.Co = @Co AND batch.Source = 'SL Change'
                        order by batch.KeyID";
            }
            else
            {
                return SqlString + @"
                        WHERE batch.Co = @Co AND batch.Source = 'SL Change' AND batch.KeyID = @KeyID
                        order by batch.KeyID";
            }

        }





        /// <summary>
        /// Aliases drive Dapper's name mapping onto Batch, and the trailing space after NOLOCK
        /// separates the appended WHERE. The column list is identical to the one in
        /// SubcontractBatchesDataReader; the two differ only in the Source value their GetSqlString
        /// filters on.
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
    }
}
