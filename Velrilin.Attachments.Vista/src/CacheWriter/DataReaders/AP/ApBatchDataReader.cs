/*
 * Reads AP batch rows from the HQBC table and yields each one as a JSON object. It reads either
 * the rows for the configured companies whose Source begins with AP, or a single row by key.
 * GetViewpointObjects opens a connection and asks GetSqlString for the query text, which adds a
 * WHERE and an ORDER BY to the shared SqlString select. It then streams the mapped rows. The two
 * audit members return false and throw, so rows are found only through this query.
 */
using System;
using System.Collections.Generic;

using System.Data.SqlTypes;
using System.Data.SqlClient;
using Dapper;

using Newtonsoft.Json.Linq;

using GnetLogger;
using PriviNia.Core;

using Velrilin.Attachments.Vista.CacheWriter.Models;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.AP
{
  public class ApBatchDataReader : ViewpointDataReaderBase
    {
        private readonly int? _keyId;

        protected override string DataObjectCacheEndpoint
        {
            get
            {
                return "Viewpoint/ap/1/trans_entry_batch";
            }
        }

        protected override IEnumerable<string> UniqueProperties
        {
            get
            {
                return new[] { "KeyID" };
            }
        }

        public ApBatchDataReader(ConfigModels.ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger,
            System.Net.Http.IHttpClientFactory httpClientFactory, Autofac.ILifetimeScope autofac)
            : base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
        {
        }
    
    
        /// <summary>
        /// Returns false. The audit method below throws NotSupportedException, so the two must be
        /// changed together.
        /// </summary>
        protected override bool AuditCheck()
        {
          return false;
        }

        protected override CompanyConfigSquashed FindChangedRecordParametersViaAudit()
        {
          throw new NotSupportedException();
        }
    
        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {

          using (var conn = this.GetOpenConnection())
          {
            // Dapper expands the Companies collection into the IN list. Both parameters are always
            // supplied, though each WHERE form uses only one of them.
            var answer = conn.QueryUnbuffered<Velrilin.Attachments.Vista.shared.Batch>(GetSqlString(keyId: _keyId), new { Companies = companyConfigSquashed.Companies, KeyID = _keyId });
            // The yield sits inside the using block, so the connection stays open until the caller
            // finishes or disposes the enumeration.
            foreach (var item in answer)
            {
              yield return JObject.FromObject(item);
            }
          }
        }
        /// <summary>
        /// With no key, rows must match the company list and have a Source starting with AP, for
        /// example Co 1 with Source 'AP Entry'. With a key, companies are ignored and KeyID alone
        /// is matched. Both forms sort by KeyID.
        /// </summary>
        public static string GetSqlString(long? keyId = null)
        {
          if (keyId == null)
          {
            return SqlString + @"
                        WHERE batch.Co IN @Companies AND batch.Source like 'AP%'
                        order by batch.KeyID";
          }
          else
          {
            return SqlString + @"
                        WHERE batch.KeyID = @KeyID
                        order by batch.KeyID";
          }
        }

        /// <summary>
        /// Only the column list and the table hint live here; the filter and the order are added by
        /// GetSqlString. PRGroup, PREndDate, UniqueAttchID and KeyID are renamed to mixed-case
        /// aliases.
        /// </summary>
        public static string SqlString
      {
          get
        {

            return
@"SELECT
batch.Co Co,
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
    }
}
