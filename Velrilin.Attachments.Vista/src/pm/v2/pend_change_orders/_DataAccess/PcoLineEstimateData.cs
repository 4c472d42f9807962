/*
 * Reads pending change order cost-estimate lines and subcontract items for the pend_change_orders
 * actions. The estimate queries join PMOP to PMOI to PMOL on the shared company, project, PCO type
 * and PCO columns, so an estimate line is found only when its parent item and header rows also
 * exist. Every call runs on the caller's transaction connection. Row results are turned into
 * JObject, with null standing for no match.
 */
using Dapper;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Models;
using System.Data;

namespace Velrilin.Attachments.Vista.pm.v2.pend_change_orders._DataAccess
{
    public static class PcoLineEstimateData
    {
        /// <summary>
        /// Computes the next POSLItem number among one item's lines that share a phase group, phase
        /// and cost type. The key passed as the parameter object must supply every @ name in the
        /// query: PMCo, Project, PCOType, PCO, PCOItem, PhaseGroup, Phase and CostType.
        /// </summary>
        public static string GetNextPOSLItem(PcoLineEstimateKey naturalKey, IDbTransaction transaction)
        {
            // MAX over no matching rows is NULL, so ISNULL yields 1 for the first line; with
            // existing POSLItem values 1, 2 and 5 the result is 6, not the first unused number.
            return transaction.Connection.QuerySingleOrDefault<string>($@"SELECT 
                      ISNULL(MAX(l.POSLItem) + 1, 1) 
                    FROM PMOP p WITH(NOLOCK) 
                    JOIN PMOI i WITH(NOLOCK) ON
	                    p.PMCo = i.PMCo AND
	                    p.Project = i.Project AND
	                    p.PCOType = i.PCOType AND
	                    p.PCO = i.PCO
                    JOIN PMOL l WITH(NOLOCK) ON
	                    l.PMCo = i.PMCo AND
	                    l.Project = i.Project AND
	                    l.PCOType = i.PCOType AND
	                    l.PCO = i.PCO AND
	                    l.PCOItem = i.PCOItem
                  WHERE 
                      p.PMCo = @PMCo 
                      AND p.Project = @Project 
                      AND p.PCOType = @PCOType 
                      AND p.PCO = @PCO 
                      AND i.PCOItem = @PCOItem 
                      AND l.PhaseGroup = @PhaseGroup
                      AND l.Phase = @Phase 
                      AND l.CostType = @CostType", naturalKey, transaction);
        }
        /// <summary>
        /// Finds one estimate line by natural key, filtering on Phase and CostType but, unlike
        /// GetNextPOSLItem, not on PhaseGroup. QuerySingleOrDefault returns null when nothing
        /// matches and throws when more than one row matches.
        /// </summary>
        public static JObject GetPCOLineEstimate(PcoLineEstimateKey naturalKey, IDbTransaction transaction)
        {
            var responseObject = transaction.Connection.QuerySingleOrDefault($@"SELECT 
                      l.*
                  FROM PMOP p with(NOLOCK)
                    JOIN PMOI i with(NOLOCK) ON
	                    p.PMCo = i.PMCo AND
	                    p.Project = i.Project AND
	                    p.PCOType = i.PCOType AND
	                    p.PCO = i.PCO
                    JOIN PMOL l with(NOLOCK) ON
	                    l.PMCo = i.PMCo AND
	                    l.Project = i.Project AND
	                    l.PCOType = i.PCOType AND
	                    l.PCO = i.PCO AND
	                    l.PCOItem = i.PCOItem 
                  WHERE 
                      p.PMCo = @PMCo 
                      AND p.Project = @Project 
                      AND p.PCOType = @PCOType 
                      AND p.PCO = @PCO 
                      AND i.PCOItem = @PCOItem 
                      AND l.Phase = @Phase 
                      AND l.CostType = @CostType", naturalKey, transaction);
            // The dynamic Dapper row is converted to a JObject whose property names are the PMOL
            // columns selected by l.*.
            return responseObject != null ? JObject.FromObject(responseObject) : null;
        }
        /// <summary>
        /// Same lookup by PMOL KeyID. The joins still require matching PMOI and PMOP rows, so a
        /// line whose parent rows are absent yields null.
        /// </summary>
        public static JObject GetPCOLineEstimate(long keyID, IDbTransaction transaction)
        {
            var responseObject = transaction.Connection.QuerySingleOrDefault($@"SELECT 
                      l.*
                  FROM 
                    PMOP p with(NOLOCK)
                    JOIN PMOI i with(NOLOCK) ON
	                    p.PMCo = i.PMCo AND
	                    p.Project = i.Project AND
	                    p.PCOType = i.PCOType AND
	                    p.PCO = i.PCO
                    JOIN PMOL l with(NOLOCK) ON
	                    l.PMCo = i.PMCo AND
	                    l.Project = i.Project AND
	                    l.PCOType = i.PCOType AND
	                    l.PCO = i.PCO AND
	                    l.PCOItem = i.PCOItem
                  WHERE 
                      l.KeyID = @keyID", new { keyID }, transaction);
            return responseObject != null ? JObject.FromObject(responseObject) : null;
        }

        /// <summary>
        /// Reads a PMSL row by company, subcontract and item number. It uses QueryFirstOrDefault
        /// rather than the single-row call, so several matching rows return one of them instead of
        /// throwing.
        /// </summary>
        public static JObject GetPMSL(int pmco, string subcontract, int poSlItem, IDbTransaction transaction)
        {
            var responseObject = transaction.Connection.QueryFirstOrDefault($@"SELECT *
                    FROM PMSL with (NOLOCK) 
                    WHERE PMCo = @PMCo AND SL = @SL AND SLItem = @SLItem",
                    new { PMCo = pmco, SL = subcontract, SLItem = poSlItem }, transaction);
            return responseObject != null ? JObject.FromObject(responseObject) : null;
        }
    }
}
