/*
 * Reads pending change order header rows from PMOP and returns them as JObject. It also gets the
 * next PCO number from a stored procedure. Rows can be found by natural key, by KeyID, or by an
 * approved change order line key. That last lookup takes its filter and parameters from
 * LineItemsDataAccess. Every call runs on the connection of the caller's transaction.
 */
using Dapper;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.Exceptions;
using Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Models;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Models;
using System.Data;
using System.Linq;
using static Velrilin.Attachments.Vista.pm.v2.appd_change_orders._DataAccess.LineItemsDataAccess;

namespace Velrilin.Attachments.Vista.pm.v2.pend_change_orders._DataAccess
{
    public static class PcoData
    {
        /// <summary>
        /// Passes the key's PMCo, Project and PCOType, but not its PCO, since the procedure
        /// produces that value.
        /// </summary>
        public static string GetNextPcoByNaturalKeys(PcoKey naturalKey, IDbTransaction transaction)
        {
            var (returnCode, nextPco, error) = StoredProcedures.GetNextPMDocNUM(naturalKey.PMCo, naturalKey.Project, naturalKey.PCOType, "PMPCOS", co: null, tran: transaction);

            // Any nonzero return code is treated as failure and raised with the error text that
            // the procedure returned.
            if (returnCode != 0)
            {
                throw new ActionErrorException("PCO", error);
            }

            return nextPco;
        }

        public static JObject GetPendingChangeOrderByNaturalKey(PcoKey naturalKey, IDbTransaction transaction)
        {
            // The inner joins to PMCO and HQCO add PhaseGroup, APCo and the HQCO VendorGroup as
            // DefaultVendorGroup. A PMOP row with no matching PMCO or HQCO row therefore yields no
            // result.
            dynamic dynamicResult = transaction.Connection.QueryFirstOrDefault(@"SELECT p.*,c.PhaseGroup, c.APCo, h.VendorGroup AS DefaultVendorGroup
                  FROM PMOP p WITH (NOLOCK)
                  INNER JOIN PMCO c WITH (NOLOCK) ON p.PMCo = c.PMCo
                  INNER JOIN HQCO h WITH (NOLOCK) ON p.PMCo = h.HQCo
                  WHERE p.PMCo = @PMCo AND p.Project = @Project AND p.PCOType = @PCOType AND p.PCO = @PCO
                  ORDER BY p.PMCo, p.Project, p.PCOType, p.PCO", new { naturalKey.PMCo, naturalKey.Project, naturalKey.PCOType, naturalKey.PCO }, transaction);

            // When nothing matches, this returns an empty JObject, whereas the KeyID lookup
            // returns null.
            return dynamicResult == null ? new JObject() : JObject.FromObject(dynamicResult);
        }

        public static JObject GetPendingChangeOrderByKeyID(long keyID, IDbTransaction transaction)
        {
            dynamic dynamicResult = transaction.Connection.QueryFirstOrDefault(@"SELECT *
                  FROM PMOP p WITH (NOLOCK)
                  WHERE p.KeyID = @KeyID", new { KeyID = keyID }, transaction);

            return dynamicResult == null ? null : (JObject)JObject.FromObject(dynamicResult);
        }

        public static JObject QueryByAcoLineKey(AcoLineKey key, IDbTransaction transaction)
        {
            // SingleOrDefault gives null for no rows and throws if the join yields more than one
            // row.
            return transaction.Connection.QueryForJObjectWithCustomFields($@"
                    SELECT p.*
                    FROM PMOP p WITH (NOLOCK)
                    INNER JOIN PMOI i WITH (NOLOCK) ON
                        p.PMCo = i.PMCo AND
                        p.Project = i.Project AND
						p.PCO = i.PCO AND
						p.PCOType = i.PCOType
                    WHERE
                        {WhereFilters(key)}
                ", WhereParameters(key), transaction: transaction, timeout: 60).SingleOrDefault();
        }
    }
}
