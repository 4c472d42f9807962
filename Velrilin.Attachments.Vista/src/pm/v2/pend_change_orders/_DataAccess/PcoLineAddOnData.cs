/*
 * Reads and deletes PMOA add-on rows for one pending change order item, inside the caller's
 * transaction. The read joins PMOP and PMOI to PMOA on the shared company, project, type, PCO and
 * item columns. An add-on is therefore found only when its header and item rows also exist. The
 * delete removes the item's add-ons, keeping only those the caller lists.
 */
using Dapper;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Models;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace Velrilin.Attachments.Vista.pm.v2.pend_change_orders._DataAccess
{
    public static class PcoLineAddOnData
    {
        public static JObject GetAddOnByNaturalKey(PcoLineAddOnNaturalKey naturalKey, IDbTransaction transaction)
        {
            // The key object itself is the parameter set, so its property names must match @PMCo,
            // @Project, @PCOType, @PCO, @PCOItem and @AddOn.
            dynamic result = transaction.Connection.QueryFirstOrDefault(@"SELECT a.* 
                            FROM PMOP p WITH(NOLOCK) 
                            JOIN PMOI i WITH(NOLOCK) ON
	                            p.PMCo = i.PMCo AND
	                            p.Project = i.Project AND
	                            p.PCOType = i.PCOType AND
	                            p.PCO = i.PCO
                            JOIN PMOA a WITH(NOLOCK) ON
	                            a.PMCo = i.PMCo AND
	                            a.Project = i.Project AND
	                            a.PCOType = i.PCOType AND
	                            a.PCO = i.PCO AND
	                            a.PCOItem = i.PCOItem
                            WHERE 
	                            p.PMCo = @PMCo AND 
	                            p.Project = @Project AND 
	                            p.PCOType = @PCOType AND 
	                            p.PCO = @PCO AND 
	                            i.PCOItem = @PCOItem AND 
	                            a.AddOn = @AddOn", naturalKey, transaction);
            // QueryFirstOrDefault yields null when nothing matches, and null is returned then.
            if (result == null)
            {
                return null;
            }
            return JObject.FromObject(result);
        }

        public static void RemoveAddOns(PcoLineAddOnNaturalKey naturalKey, List<int> addOnList, IDbTransaction transaction)
        {
            StringBuilder cmd = new StringBuilder(
                @"DELETE
                  FROM PMOA
                  WHERE
                      PMCo = @PMCo
                      AND Project = @Project
                      AND PCOType = @PCOType
                      AND PCO = @PCO
                      AND PCOItem = @PCOItem");

            // With a null or empty list no filter is appended, so every add-on on the item is
            // deleted. Otherwise Dapper expands @AddOns into a list, so [1, 3] keeps add-ons 1 and
            // 3 and deletes the rest.
            if (addOnList != null && addOnList.Any())
            {
                cmd.Append(" AND AddOn NOT IN @AddOns;");
            }

            // The DELETE runs through QueryFirstOrDefault and its return value is ignored.
            transaction.Connection.QueryFirstOrDefault<long>(cmd.ToString(), new
            {
                naturalKey.PMCo,
                naturalKey.Project,
                naturalKey.PCOType,
                naturalKey.PCO,
                PCOItem = naturalKey.PCOItem.PadLeft(10),
                AddOns = addOnList
            }, transaction);
        }
    }
}
