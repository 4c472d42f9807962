/*
 * Holds the Dapper queries that resolve change order headers (JCOH), items (JCOI) and line phases
 * (JCOD) to their keys, delete headers and build cache invalidation entries. Every call runs on
 * the connection of the transaction passed in, so reads see writes made earlier in that
 * transaction. Lookups take either a KeyID or the natural key columns.
 */
using System.Data;
using System.Threading.Tasks;
using Dapper;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.jc.v2.change_orders._Model;
using Velrilin.Attachments.Vista.ActionProcessor;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Velrilin.Attachments.Vista.jc.v2.change_orders.data_access
{
	public static class ChangeOrderData
    {
		/// <summary>
		/// Matches a row either by KeyID or by the full natural key. LTRIM on both sides makes
		/// leading spaces in Job, ACO and ACOItem irrelevant, so ' 100' and '100' match. When no
		/// row has the given KeyID, the natural key part alone decides.
		/// </summary>
		private const string LineKeyId = @"
select KeyID, JCCo, Job, ACO, ACOItem
from   JCOI (nolock)
where  KeyID = @KeyID or (
           JCCo    = @JCCo and
           LTRIM(Job)     = LTRIM(@Job)  and
           LTRIM(ACO)     = LTRIM(@ACO)  and
           LTRIM(ACOItem) = LTRIM(@ACOItem))";

        /// <summary>
        /// Same lookup for headers, but the natural key columns are compared exactly, without
        /// trimming.
        /// </summary>
        private const string HeaderKey = @"
select KeyID, JCCo, Job, ACO
from   JCOH (nolock)
where  KeyID = @KeyID or (
           JCCo = @JCCo AND
           Job  = @Job  AND
           ACO  = @ACO) ";

        /// <summary>
        /// The filter on l.KeyID keeps only headers that have the given item, so the left join
        /// behaves like an inner join. Job and ACO are trimmed as in the item lookup.
        /// </summary>
        private const string ParentKeyIdQuery = @"
select h.KeyID
from   JCOH h (nolock)
left join JCOI l on l.JCCo = h.JCCo and
                    LTRIM(l.Job)  = LTRIM(h.Job)  and
                    LTRIM(l.ACO)  = LTRIM(h.ACO)
where l.KeyID = @LineKeyID";

        public static async Task<JObject?> GetLineKey(JObject siKey, IDbTransaction transaction)
        {
	        // QuerySingleOrDefault throws when more than one row matches, for instance when the
	        // KeyID and the natural key point at two different items.
	        var result = await transaction.Connection.QuerySingleOrDefaultAsync<dynamic>(
		        LineKeyId,
		        new
		        {
			        KeyID   = siKey.Value<int>("KeyID"),
			        JCCo    = siKey.Value<int>("JCCo"),
			        Job     = siKey.Value<string>("Job"),
			        ACO     = siKey.Value<string>("ACO"),
			        ACOItem = siKey.Value<string>("ACOItem")
		        }, transaction: transaction);

	        // The dynamic row becomes a JObject whose properties are the selected column names,
	        // which callers read as KeyID, JCCo, Job, ACO and ACOItem.
	        return result == null ? null : JObject.FromObject(result);
        }

        public static async Task<JObject?> GetHeaderKey(JObject siKey, IDbTransaction transaction)
        {
	        var result = await transaction.Connection.QuerySingleOrDefaultAsync<dynamic>(
		        HeaderKey,
		        new
		        {
			        KeyID = siKey.Value<int>("KeyID"),
			        JCCo  = siKey.Value<int>("JCCo"),
			        Job   = siKey.Value<string>("Job"),
			        ACO   = siKey.Value<string>("ACO")
		        }, transaction: transaction);

	        return result == null ? null : JObject.FromObject(result);
        }

        public static async Task<int> ParentKeyId(int lineKeyId, IDbTransaction transaction)
        {
            // Returns the KeyID of the header that owns the given item KeyID, read within the same
            // transaction.
            return await transaction.Connection.ExecuteScalarAsync<int>(ParentKeyIdQuery, new { LineKeyId = lineKeyId }, transaction);
        }

        /// <summary>
        /// Removes only the JCOH header row with this KeyID and reports whether any row was
        /// deleted. It runs synchronously.
        /// </summary>
        public static bool DeleteChangeOrder(long keyID, IDbTransaction transaction)
        {
            
            string deleteQuery = "DELETE FROM JCOH WHERE KeyID = @keyID";
            var rowsAffected = transaction.Connection.Execute(deleteQuery, new { keyID }, transaction);
            return rowsAffected > 0;
        }

        public static long GetChangeOrderKeyID(ChangeOrderLineKey naturalKey, IDbTransaction transaction)
        {
            // A missing header yields a null scalar, which is turned into 0.
            return transaction.Connection.ExecuteScalar<long?>(
                        "SELECT KeyID FROM JCOH with(NOLOCK) " +
                        "WHERE JCCo=@JCCo AND Job=@Job AND ACO=@ACO",
                        new { naturalKey.JCCo, naturalKey.Job, naturalKey.ACO },
                        transaction: transaction
            ) ?? 0;
        }

        public static bool CheckIfChangeOrderExists(ChangeOrderLineKey naturalKey, IDbTransaction transaction)
        {
            // A KeyID of 0 switches the existence test to the natural key. Otherwise only KeyID is
            // checked and JCCo, Job and ACO are ignored. The COUNT is converted to bool, so any
            // count above zero is true.
            if (naturalKey.KeyID == 0)
            {
                return transaction.Connection.ExecuteScalar<bool>(
                            "SELECT COUNT(*) FROM JCOH with(NOLOCK) " +
                            "WHERE JCCo=@JCCo AND Job=@Job AND ACO=@ACO",
                            new { naturalKey.JCCo, naturalKey.Job, naturalKey.ACO },
                            transaction: transaction);
            }

            return transaction.Connection.ExecuteScalar<bool>(
                        "SELECT COUNT(*) FROM JCOH with(NOLOCK) " +
                        "WHERE KeyID=@KeyID",
                        new { naturalKey.KeyID },
                        transaction: transaction);
        }

        /// <summary>
        /// Builds the cache entry that removes one change order from 'jc/2/data/change_orders'. For
        /// keyID 42 the single operation is a delete of 'keyid/42'.
        /// </summary>
        public static Dictionary<string, List<CacheChange>> GetChangeOrderCacheChanges(long keyID)
        {
	        return new Dictionary<string, List<CacheChange>>
	        {
		        {
			        "jc/2/data/change_orders",
			        new()
			        {
				        new CacheChange { Key = $"keyid/{keyID}", Operation = "delete" }
			        }
		        }
	        };
        }

        public static async Task<long?> GetLinePhaseKeyID(JObject siKey, SqlTransaction transaction)
        {
            // A present KeyID property takes priority and is looked up directly. Otherwise all
            // seven natural key columns must match, with the string columns trimmed on the left.
            if (siKey["KeyID"] != null)
            {
                return await transaction.Connection.ExecuteScalarAsync<long?>(
                    @"SELECT KeyID 
                        FROM JCOD (NOLOCK)
                        WHERE 
	                        KeyID = @KeyID",
                    new {
                        KeyID = siKey.Value<int>("KeyID"),
                        },
                    transaction: transaction);
            }

            return await transaction.Connection.ExecuteScalarAsync<long?>(
                    @"SELECT KeyID 
                    FROM JCOD (NOLOCK)
                    WHERE 
	                    JCCo = @JCCo AND
	                    LTRIM(Job) = LTRIM(@Job) AND
	                    LTRIM(ACO) = LTRIM(@ACO) AND
	                    LTRIM(ACOItem) = LTRIM(@ACOItem) AND
	                    PhaseGroup = @PhaseGroup AND
	                    LTRIM(Phase) = LTRIM(@Phase) AND
	                    CostType = @CostType",
                    new {
                        JCCo = siKey.Value<int>("JCCo"),
                        Job = siKey.Value<string>("Job"),
                        ACO = siKey.Value<string>("ACO"),
                        ACOItem = siKey.Value<string>("ACOItem"),
                        PhaseGroup = siKey.Value<int>("PhaseGroup"),
                        Phase = siKey.Value<string>("Phase"),
                        CostType = siKey.Value<int>("CostType"),
                        },
                    transaction: transaction);

        }

        /// <summary>
        /// Finds the header that owns a line phase by joining on JCCo, Job and ACO without
        /// trimming. With several matches only the first row is taken, and no match returns null.
        /// </summary>
        public static async Task<ChangeOrderNaturalKey?> GetChangeOrderKeyByLinePhase(long linePhaseKeyID, SqlTransaction transaction)
        {
                return await transaction.Connection.QueryFirstOrDefaultAsync<ChangeOrderNaturalKey?>(
                    @"SELECT 
                        JCOH.JCCo, 
                        JCOH.Job, 
                        JCOH.ACO, 
                        JCOH.KeyID 
                    FROM JCOD (NOLOCK)
                    JOIN JCOH (NOLOCK) ON
                        JCOD.JCCo = JCOH.JCCo AND
                        JCOD.Job = JCOH.Job AND
                        JCOD.ACO = JCOH.ACO
                    WHERE 
	                    JCOD.KeyID = @KeyID",
                    new
                    {
                        KeyID = linePhaseKeyID
                    }, transaction: transaction);
        }

    }
}
