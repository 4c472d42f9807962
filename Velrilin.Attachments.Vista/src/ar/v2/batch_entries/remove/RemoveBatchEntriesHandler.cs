using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using Velrilin.Attachments.Vista.ActionProcessor.BatchEntryOperations.v1;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using Velrilin.Attachments.Vista.ConfigModels;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.ar.v2.batch_entries.remove
{
    /// <summary>
    /// Removes an AR batch entry header. Its ARBL lines and ARBM records are deleted first, inside
    /// the caller's transaction.
    /// </summary>
    public class RemoveBatchEntriesHandler : BatchEntryRemoveHandlerBase
    {
        private static readonly string TABLE_NAME = "ARBH";
        private static readonly string BATCH_ENTRIES_CACHE_CHANGES = "ar/2/data/batch_entries";

        /// <summary>
        /// The natural key comes from the header row, so it is read before any child rows are
        /// deleted.
        /// </summary>
        private readonly string QUERY_SELECT_HEADER_NATURAL_KEY_PARAMETERS = $@"
            SELECT
	            Co,
	            Mth,
	            BatchId,
	            BatchSeq
            FROM {TABLE_NAME}
            WHERE KeyID = @KeyID";

        //WARN - This query is made assuming that the only child that should not be deleted in AR batches is the ARBM Table.
        private readonly string QUERY_SELECT_CHILD_ARBM = $@"
            SELECT
	            Co,
	            Mth,
	            BatchId,
	            BatchSeq
            FROM ARBM
            WHERE Co = @Co
                AND Mth = @Mth
                AND BatchId = @BatchId
                AND BatchSeq = @BatchSeq";

        //WARN - If this query is reused at any point, ensure to change the Cthulhu-powered SQL DELETE query with a proper parameter...
        private readonly string QUERY_DELETE_CHILD = $@"
            DELETE FROM {{0}}
            WHERE Co = @Co
	            AND Mth = @Mth
	            AND BatchId = @BatchId
                AND BatchSeq = @BatchSeq";

        public RemoveBatchEntriesHandler(ViewpointSystemConfig systemConfig, ILogger logger, IOrganizationContext organizationContext)
            : base(systemConfig, logger, organizationContext, TABLE_NAME, BATCH_ENTRIES_CACHE_CHANGES) { }

        //Hook so that the Batch Entry Lines and BatchTotals can be deleted before the Header Batch Register is deleted
        protected override async Task BeforeDeleteHeaderRegister(SqlTransaction transaction, BatchEntryKeyFilter keyFilters, Dictionary<string, List<CacheChange>> cacheChanges)
        {
            // The default key is replaced on both branches. If no header matches the KeyID,
            // QuerySingleOrDefault gives null and the property reads below throw.
            NaturalKey naturalKey = new NaturalKey();

            //Retrieve by KeyID
            if (keyFilters.KeyID != null)
            {
                naturalKey = await transaction.Connection.QuerySingleOrDefaultAsync<NaturalKey>(QUERY_SELECT_HEADER_NATURAL_KEY_PARAMETERS, keyFilters, transaction);
            }
            else //Retrieve by Natural Key
            {
                naturalKey.Co = keyFilters.Co.Value;
                // DateTime.Parse uses the current culture, so the month string's format must suit
                // it.
                naturalKey.Mth = DateTime.Parse(keyFilters.Mth.Value);
                naturalKey.BatchId = keyFilters.BatchId.Value;
                naturalKey.BatchSeq = keyFilters.BatchSeq.Value;
            }

            //Delete ARBL
            var batchEntryLinesReader = new batch_entry_lines.DataReader(SystemConfig, Logger, new CacheWriterObjectConfig());
            // Lines are read through the cache reader before deletion, so delete cache changes can
            // be recorded for each one.
            var ARBLs = batchEntryLinesReader.GetBatchEntryLines(naturalKey.Co, naturalKey.Mth.ToString("yyyy-MM-dd"), naturalKey.BatchId, naturalKey.BatchSeq);

            // With no lines there is neither a delete nor a cache change.
            if (ARBLs.Any())
            {

                batch_entry_lines.BatchEntryLinesMethods.AddRegisterBatchEntryLinesCacheChanges(ARBLs, cacheChanges, "delete");

                var deleteChildQuery = string.Format(QUERY_DELETE_CHILD, "ARBL");

                await transaction.Connection.ExecuteAsync(deleteChildQuery, naturalKey, transaction);
            }

            // ARBM rows are not cached, so only an existence check is needed before deleting them.
            if(await VerifyARBMChild(transaction, naturalKey))
            {
                //Delete ARBM
                var deleteBMQuery = string.Format(QUERY_DELETE_CHILD, "ARBM");

                await transaction.Connection.ExecuteAsync(deleteBMQuery, naturalKey, transaction);
            }
        }

        private async Task<Boolean> VerifyARBMChild(SqlTransaction transaction, NaturalKey naturalKey)
        {
            return (await transaction.Connection.QueryAsync<NaturalKey>(QUERY_SELECT_CHILD_ARBM, naturalKey, transaction)).Any();
        }

        /// <summary>
        /// Model that Maps Natural Key values to the database and holds DB values.
        /// </summary>
        internal class NaturalKey
        {
            public DateTime Mth { get; set; }

            public Int32 Co { get; set; }

            public Int32 BatchId { get; set; }

            public Int32 BatchSeq { get; set; }
        }
    }
}
