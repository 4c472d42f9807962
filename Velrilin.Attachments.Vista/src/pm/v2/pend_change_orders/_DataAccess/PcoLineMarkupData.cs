/*
 * Looks up one markup row for a pending change order item by joining PMOP to PMOI to PMOM, so a
 * markup is found only under an existing header and item. The match uses company, project, PCO
 * type, PCO, item, phase group and cost type, and the row comes back as a JObject or null.
 */
using Dapper;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Models;
using System.Data;

namespace Velrilin.Attachments.Vista.pm.v2.pend_change_orders._DataAccess
{
    public static class PcoLineMarkupData
    {
        /// <summary>
        /// The query has no ORDER BY, so when several PMOM rows share this key, it does not fix
        /// which one is returned; no match gives null. Named arguments allow param to follow
        /// transaction.
        /// </summary>
        public static JObject GetMarkupByNaturalKey(PcoLineMarkupNaturalKey naturalKey, IDbTransaction transaction)
        {
            var responseObject = transaction.Connection.QueryFirstOrDefault($@"SELECT m.*
                    FROM PMOP p WITH(NOLOCK) 
                    JOIN PMOI i WITH(NOLOCK) ON
	                    p.PMCo = i.PMCo AND
	                    p.Project = i.Project AND
	                    p.PCOType = i.PCOType AND
	                    p.PCO = i.PCO
                    JOIN PMOM m WITH(NOLOCK) ON
	                    m.PMCo = i.PMCo AND
	                    m.Project = i.Project AND
	                    m.PCOType = i.PCOType AND
	                    m.PCO = i.PCO AND
	                    m.PCOItem = i.PCOItem
                  WHERE 
                        p.PMCo = @PMCo AND 
                        p.Project = @Project AND
                        p.PCOType = @PCOType AND 
                        p.PCO = @PCO AND 
                        i.PCOItem = @PCOItem AND
                        m.PhaseGroup = @PhaseGroup AND 
                        m.CostType = @CostType",
                    transaction: transaction,
                    param: naturalKey);
            return responseObject != null ? JObject.FromObject(responseObject) : null;
        }
    }
}
