/*
 * Reads pending change order item rows (PMOI) for the change actions. The row lookups join each
 * item to its PMOP header, so items without a header are not returned. Items can be found by their
 * own KeyID, by their header's KeyID, by natural key, or by an approved change order line key
 * whose WHERE text and parameters come from LineItemsDataAccess. Other methods report an item's
 * approval flag and compute the next item number, all on the caller's transaction connection.
 */
using Dapper;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

using PcoLineKey = Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Models.PcoLineKey;
using AcoLineKey = Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Models.AcoLineKey;

using LineItemsDataAccess = Velrilin.Attachments.Vista.pm.v2.appd_change_orders._DataAccess.LineItemsDataAccess;

namespace Velrilin.Attachments.Vista.pm.v2.pend_change_orders._DataAccess
{
    public static class PcoLinesData
    {
        /// <summary>
        /// QuerySingleOrDefault gives null when no item has this KeyID and throws if the query
        /// yields more than one row.
        /// </summary>
        public static JObject GetLineByKeyID(int keyID, IDbTransaction transaction)
        {
            var responseObject = transaction.Connection.QuerySingleOrDefault<dynamic>($@"SELECT i.*
                  FROM 
                    PMOP p WITH(NOLOCK) 
                    JOIN PMOI i WITH(NOLOCK) ON
	                    p.PMCo = i.PMCo AND
	                    p.Project = i.Project AND
	                    p.PCOType = i.PCOType AND
	                    p.PCO = i.PCO
                     WHERE 
                        i.KeyID = @KeyID", new { KeyID = keyID }, transaction);
            if (responseObject != null)
            {
                return JObject.FromObject(responseObject);
            }
            return null;
        }
        /// <summary>
        /// This is an iterator, so the query runs only when the caller first enumerates the result.
        /// The transaction and its connection must still be open then, and enumerating twice runs
        /// the query twice.
        /// </summary>
        public static IEnumerable<JObject> GetLinesByPCOKeyID(long pcoKeyID, IDbTransaction transaction)
        {
            dynamic responseObject = transaction.Connection.Query($@"SELECT i.*
                  FROM 
                    PMOP p WITH(NOLOCK) 
                    JOIN PMOI i WITH(NOLOCK) ON
	                    p.PMCo = i.PMCo AND
	                    p.Project = i.Project AND
	                    p.PCOType = i.PCOType AND
	                    p.PCO = i.PCO
                     WHERE 
                        p.KeyID = @KeyID", new { KeyID = pcoKeyID }, transaction);
            // Each row is converted as it is yielded; a header with no items gives an empty
            // sequence.
            foreach (var r in responseObject)
            {
                yield return JObject.FromObject(r);
            }
        }
        /// <summary>
        /// Filters on the header columns plus PCOItem, so the key must expose PMCo, Project,
        /// PCOType, PCO and PCOItem.
        /// </summary>
        public static JObject GetLineByNaturalKey(PcoLineKey naturalKey, IDbTransaction transaction)
        {
            var responseObject = transaction.Connection.QuerySingleOrDefault<dynamic>($@"SELECT i.*
                  FROM 
                    PMOP p WITH(NOLOCK) 
                    JOIN PMOI i WITH(NOLOCK) ON
	                    p.PMCo = i.PMCo AND
	                    p.Project = i.Project AND
	                    p.PCOType = i.PCOType AND
	                    p.PCO = i.PCO
                    WHERE 
                        p.PMCo = @PMCo AND 
                        p.Project = @Project AND 
                        p.PCOType = @PCOType AND
                        p.PCO = @PCO AND 
                        i.PCOItem = @PCOItem", naturalKey, transaction);

            if (responseObject == null) return null;
            return JObject.FromObject(responseObject);
        }

        /// <summary>
        /// Reads PMOI directly, without the header join. ExecuteScalarAsync yields null when no row
        /// has this KeyID, so a missing item reports false, the same as an unapproved one.
        /// </summary>
        public static async Task<bool> IsLineApproved(long keyId, IDbTransaction transaction)
        {
            var result = await transaction.Connection.ExecuteScalarAsync<string>(@"
                    SELECT Approved
                    FROM PMOI WITH (NOLOCK)
                    WHERE KeyID = @keyId
                ", new {keyId}, transaction);
            // Only the exact value "Y" counts as approved; any other value, including a lowercase
            // one, gives false.
            return result == "Y";
        }
        /// <summary>
        /// Gives the next item number under one PCO: one more than the highest PCOItem, or 1 when
        /// the PCO has no items. For example, items 1, 2 and 4 give 5.
        /// </summary>
        public static int GetNextPCOItem(PcoLineKey naturalKey, IDbTransaction transaction)
        {
            return transaction.Connection.QueryFirstOrDefault<int>($@"SELECT ISNULL(MAX(i.PCOItem) + 1, 1) 
                  FROM 
                    PMOP p WITH(NOLOCK) 
                    JOIN PMOI i WITH(NOLOCK) ON
	                    p.PMCo = i.PMCo AND
	                    p.Project = i.Project AND
	                    p.PCOType = i.PCOType AND
	                    p.PCO = i.PCO
                WHERE 
                    p.PMCo = @PMCo AND 
                    p.Project = @Project AND 
                    p.PCOType = @PCOType AND 
                    p.PCO = @PCO", naturalKey, transaction);
        }
        /// <summary>
        /// Finds the pending item matching an approved change order line key. The WHERE text is
        /// spliced in from WhereFilters and its values are bound from WhereParameters, so both are
        /// built from the same key. SingleOrDefault returns null on no row and throws if more than
        /// one matches.
        /// </summary>
        public static JObject QueryByAcoLineKey(AcoLineKey key, IDbTransaction transaction)
        {
            return transaction.Connection.QueryForJObjectWithCustomFields($@"
                    SELECT i.*
                    FROM PMOP p WITH (NOLOCK)
                    INNER JOIN PMOI i WITH (NOLOCK) ON
                        p.PMCo = i.PMCo AND
                        p.Project = i.Project AND
                        p.PCO = i.PCO AND
                        p.PCOType = i.PCOType
                    WHERE
                        {LineItemsDataAccess.WhereFilters(key)}
                ", LineItemsDataAccess.WhereParameters(key), transaction: transaction)
                .SingleOrDefault();
        }
    }
}
