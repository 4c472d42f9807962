/*
 * Static database helpers for contracts: computing the next numeric contract code for a pattern,
 * translating a contract item between its natural key (JCCo, Contract, Item) and its KeyID in
 * JCCI, and building a cache upsert for a changed contract item. Each query runs on the connection
 * or transaction the caller passes in, and nothing is kept between calls.
 */
using Dapper;
using GnetLogger;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.jc.v2._Models;
using System.Data;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor;
using System.Collections.Generic;

namespace Velrilin.Attachments.Vista.jc.v2.contracts
{
    public class ContractServices
    {
        /// <summary>
        /// Each '#' in the filter stands for one digit: LIKE gets '#' replaced by [0-9], and
        /// SUBSTRING takes the span from the first to the last '#'. For filter AB-### (LEN 6), the
        /// start is 4 and the length is (1+6-1)-4+1 = 3, so AB-042 yields 42 and Next is 43. Any
        /// non-'#' characters between the first and last '#' fall inside that span too.
        /// </summary>
        private const string GET_NEXT_CONTRACT_SQL = @"
            SELECT 
              COUNT(*) as Found, 
              COALESCE(
                MAX(
	              CAST(
		            SUBSTRING(
			            j.Contract, 
			            CHARINDEX('#', @contractLikeFilter, 0), 
			            (1 + LEN(@contractLikeFilter) - CHARINDEX('#', REVERSE(@contractLikeFilter))) - CHARINDEX('#', @contractLikeFilter, 0) + 1
		            ) as INT
	              )
	            ), 
	            0
              ) + 1 as Next
              FROM JCCM j
              WHERE 
                JCCo = @jcco
                AND Contract like REPLACE(@contractLikeFilter, '#', '[0-9]')
	            AND 
	              isnumeric(
	                SUBSTRING(
			            j.Contract, 
			            CHARINDEX('#', @contractLikeFilter, 0), 
			            (1 + LEN(@contractLikeFilter) - CHARINDEX('#', REVERSE(@contractLikeFilter))) - CHARINDEX('#', @contractLikeFilter, 0) + 1
		            )
                  ) = 1";

        /// <summary>
        /// Found counts the contracts that matched the pattern; Next is the highest matched number
        /// plus one, or 1 when nothing matched, because COALESCE turns the empty MAX into 0.
        /// </summary>
        public class GetNextContractCodeResult
        {
            public int Found { get; set; }
            public int Next { get; set; }
        }

        public static async Task<GetNextContractCodeResult> GetNextContractCodeAsync(int jcco, string contractLikeFilter, IDbConnection con)
        {
            // The query aggregates without GROUP BY, so it returns one row even when nothing
            // matches; it runs outside any transaction.
            return await con.QuerySingleOrDefaultAsync<GetNextContractCodeResult>(GET_NEXT_CONTRACT_SQL, new { jcco, contractLikeFilter });
        }

        public static ContractsKey GetJCCIKeyID(ContractsKey complianceKey, IDbTransaction transaction)
        {
            // Only JCCo, Contract and Item from the passed key are bound; the result is the first
            // matching row including its KeyID, or null if none exists.
            return transaction.Connection.QueryFirstOrDefault<ContractsKey>(@"
                SELECT JCCo, Contract, Item, KeyID
                FROM JCCI WITH (NOLOCK)
                WHERE
                    JCCo = @JCCo AND
                    Contract = @Contract AND
                    Item = @Item", 
            complianceKey, transaction);
        }

        public static ContractsKey GetJCCINaturalKey(ContractsKey complianceKey, IDbTransaction transaction)
        {
            // Works in the opposite direction to GetJCCIKeyID: only KeyID is bound, and the full
            // natural key comes back, or null when no row has that KeyID.
            return transaction.Connection.QueryFirstOrDefault<ContractsKey>(@"
                SELECT JCCo, Contract, Item, KeyID
                FROM JCCI WITH (NOLOCK)
                WHERE KeyID = @KeyID",
            complianceKey, transaction);
        }

        /// <summary>
        /// Get the cache change resulting from adding, deleting, or changing a contract item record.
        /// </summary>
        public static Dictionary<string, List<CacheChange>> GetChgLineCacheChanges(ViewpointSystemConfig systemConfig, ILogger logger, ContractsKey contractKey)
        {
            var dataReader = new DataReader(systemConfig, logger);
            var dbObject = dataReader.GetViewpointObject(contractKey);
            var cacheChanges = new Dictionary<string, List<CacheChange>>();

            // A missing record only logs a warning, and the caller gets an empty dictionary.
            if (dbObject == null)
            {
                logger.Warn($"Could not find contract item record for KeyId:{contractKey.KeyID}");
            }
            else
            {
                // The cache key is taken from the KeyID field of the loaded record, not from the
                // key that was passed in; when that lookup yields null, the method logs a warning
                // and no change is added.
                string contractKeyID = dbObject["KeyID"]?.ToString();

                if (contractKeyID == null)
                {
                    logger.Warn($"Could not find parent key record for child KeyId:{contractKey.KeyID}");
                }
                else
                {
                    var changes = new List<CacheChange>(1)
                    {
                        new CacheChange()
                        {
                            Data = dbObject,
                            Key = $"keyid/{contractKeyID}",
                            Operation = "upsert"
                        }
                    };

                    // This uses the same contracts cache path as
                    // ContractActionHandlerBase.GetCacheChanges, so item changes upsert entries
                    // next to the contract-level ones.
                    cacheChanges.Add("jc/2/data/contracts", changes);
                }
            }

            return cacheChanges;
        }
    }
}
