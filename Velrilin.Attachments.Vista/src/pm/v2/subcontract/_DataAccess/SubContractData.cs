/*
 * Looks up a single PMSL row by SLCo, SL and SLItem inside the caller's transaction and returns it
 * as a JObject, or null when no row matches.
 */
using Dapper;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using System.Data;
using System.Data.SqlClient;

namespace Velrilin.Attachments.Vista.pm.v2.subcontract._DataAccess
{
    public class SubContractData
    {
        public JObject GetSubContract(int slCo, string sl, string slItem, IDbTransaction transaction)
        {
            var result = transaction.Connection.QueryFirstOrDefault("SELECT * FROM PMSL WITH(NOLOCK) WHERE SLCo = @SLCo and SL = @SL and SLItem = @SLItem", new { SLCo = slCo, SL = sl, SLItem = slItem }, transaction);
            return result != null ? JObject.FromObject(result) : null;
        }
    }
}
