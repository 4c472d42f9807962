/*
 * Looks up one JCCT cost type by its PhaseGroup and CostType pair inside a caller's transaction,
 * returning it as a JObject.
 */
using System.Data;
using Dapper;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.jc.v2.cost_types._DataAccess
{
    public class CostTypeData
    {
        public JObject GetCostTypeByNaturalKey( int phaseGroup, int costType, IDbTransaction transaction )
        {
            dynamic result = transaction.Connection.QuerySingleOrDefault( "SELECT * FROM JCCT WITH(NOLOCK) WHERE PhaseGroup = @PhaseGroup and CostType = @CostType",
                                                                            new { PhaseGroup = phaseGroup, CostType = costType }, transaction: transaction );

            // No matching row gives null, and Dapper's QuerySingleOrDefault throws if the pair
            // matches more than one row.
            return result == null ? null : (JObject)JObject.FromObject(result);
        }
    }
}
