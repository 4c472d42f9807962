/*
 * Reads progress batch headers from HQBC, limited to rows whose Source is 'JC Progres'. It also
 * lets action handlers resolve and cache one batch. DataReader streams each configured company's
 * batches ordered by Co and BatchId, or a single month and batch when a ProgressBatchKey is
 * passed. ProgressBatchActionHandlerBase builds an upsert cache change from that narrowed read. It
 * resolves a partial key through PopulateProgressBatchKey, which the post handler calls before it
 * needs KeyID.
 */
using Dapper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using PriviNia.Core.SystemInterface;
using BatchStatus = Velrilin.Attachments.Vista.ActionProcessor.BatchOperations.BatchStatus;
using GnetLogger;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.FormTooling;
using System.Threading;
using System.Threading.Tasks;
using PriviNia.Core;
using PriviNia.Core.Extensions;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.jc.v2.progress_bat_entries;
using Velrilin.Attachments.Vista.shared;
using ProgressBatchEntryKey = Velrilin.Attachments.Vista.jc.v2.progress_bat_entries.ProgressBatchEntryKey;

namespace Velrilin.Attachments.Vista.jc.v2.progress_batches
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config)
           : base(systemConfig, logger)
        {
        }

        /// <summary>
        /// Each company's query runs only when the enumeration reaches that company.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            foreach (var company in companyConfigSquashed.Companies)
            {
                foreach (var progressBatch in GetProgressBatchesForCompany(company))
                {
                    yield return progressBatch;
                }
            }
        }

        /// <summary>
        /// Co comes from the argument; with a key, Mth and BatchId narrow the result to one batch.
        /// BatchId is passed as the nullable value itself, unlike the entry reader.
        /// </summary>
        public IEnumerable<JObject> GetProgressBatchesForCompany(int company, ProgressBatchKey progressBatchKey = null)
        {
            // The Source filter keeps other kinds of batches that share HQBC out of the result.
            string cmd = @"SELECT * 
                            FROM HQBC WITH (NOLOCK) 
                            WHERE Co = @Co
                              AND Source = 'JC Progres'";

            var parameters = new Dictionary<string, object>
            {
                { "@Co", company }
            };

            if (progressBatchKey != null)
            {
                cmd += " AND Mth = @Mth AND BatchId = @BatchId";
                parameters.Add("@Mth", progressBatchKey.Mth);
                parameters.Add("@BatchId", progressBatchKey.BatchId);
            }

            // Appended last so it follows any key filter.
            cmd += " ORDER BY Co, BatchId";

            // The connection is disposed when enumeration ends or the caller stops early.
            using (SqlConnection conn = this.GetOpenConnection())
            {
                var jsonResults = conn.QueryForJObjectWithCustomFields(cmd, parameters);
                foreach (var jObject in jsonResults)
                {
                    yield return jObject;
                }
            }
        }
    }

    public abstract class ProgressBatchActionHandlerBase : Vista.ActionProcessor.ActionHandlerBase
    {
        public abstract override Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken);
        protected ProgressBatchActionHandlerBase(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext)
        {

        }
        /// <summary>
        /// Requires Co on the key, since Co.Value throws on null. A batch that cannot be found is
        /// logged and yields an empty dictionary.
        /// </summary>
        protected Dictionary<string, List<CacheChange>> GetCacheChanges(ProgressBatchKey progressBatchKey)
        {
            var reader = new DataReader(SystemConfig, Logger, new CacheWriterObjectConfig());
            var progressBatch = reader.GetProgressBatchesForCompany(progressBatchKey.Co.Value, progressBatchKey).FirstOrDefault();

            var changes = new Dictionary<string, List<CacheChange>>();

            if (progressBatch == null)
            {
                Logger.Warn($"Could not find ProgressBatch record for ProgressBatchKey: {JsonConvert.SerializeObject(progressBatchKey)}");
                return changes;
            }

            // The cache key uses the caller's KeyID, not the row read back, so KeyID must already
            // be populated, which the post handler does through PopulateProgressBatchKey.
            changes.Add("jc/2/data/progress_batches",
                new List<CacheChange>
                {
                    new CacheChange
                    {
                        Data = progressBatch,
                        Key = $"keyid/{progressBatchKey.KeyID}",
                        Operation = "upsert"
                    }
                });
            return changes;
        }

        /// <summary>
        /// With KeyID set, it looks up the HQBC row by KeyID alone. Otherwise it uses Co, Mth and
        /// BatchId within the 'JC Progres' source. The matching row is mapped into a new
        /// ProgressBatchKey, which becomes null when nothing matches; QuerySingleOrDefault throws
        /// when more than one row matches.
        /// </summary>
        public ProgressBatchKey PopulateProgressBatchKey(ProgressBatchKey progressBatchKey)
        {
            string qryStr = "";
            var parameters = new Dapper.DynamicParameters();
            if (progressBatchKey.KeyID.HasValue)
            {
                qryStr = $"SELECT * FROM [HQBC] WHERE KeyID = @KeyID";
                parameters.Add("@KeyID", progressBatchKey.KeyID.Value);
            }
            else
            {
                // Without KeyID, Co and BatchId are mandatory, because their .Value throws
                // InvalidOperationException when null.
                qryStr = $"SELECT * FROM [HQBC] WHERE Co = @Co AND Mth = @Mth AND BatchId = @BatchId AND Source = 'JC Progres'";
                parameters.Add("@Co", progressBatchKey.Co.Value);
                parameters.Add("@Mth", progressBatchKey.Mth);
                parameters.Add("@BatchId", progressBatchKey.BatchId.Value);
            }

            // Opens its own connection, so this lookup runs outside any transaction the caller has
            // open.
            using (SqlConnection conn = new SqlConnection(this.SystemConfig.ConnectionString))
            {
                conn.Open();
                return conn.QuerySingleOrDefault<ProgressBatchKey>(qryStr, progressBatchKey);
            }
        }
    }
    /// <summary>
    /// Dapper fills these properties from HQBC columns of the same names when
    /// PopulateProgressBatchKey maps a row.
    /// </summary>
    public class ProgressBatchKey
    {
        public long? KeyID { get; set; }

        public int? Co { get; set; }

        public DateTime? Mth { get; set; }

        public int? BatchId { get; set; }
    }
}
