/*
 * Reads, counts, deletes and unapproves approved change order line rows in PMOI through Dapper,
 * with most queries joining each line to its PMOH header on company, project and ACO. The queries
 * reuse the shared SELECT, FROM and ORDER BY fragments and return JObjects (some through
 * QueryForJObjectWithCustomFields), typed scalars or a filled AcoLineKey. Single-line filters come
 * from WhereFilters and WhereParameters, which switch between the natural key and KeyID; whole-ACO
 * filters come from ApprovedChangeOrderDataAccess. Methods that take an IDbTransaction run on that
 * transaction's connection, so a caller can count, read, delete and unapprove in one unit of work.
 */
using Dapper;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Models;
using Velrilin.Attachments.Vista.pm.v2.pend_change_orders._Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Velrilin.Attachments.Vista.pm.v2.appd_change_orders._DataAccess
{
    public static class LineItemsDataAccess
    {
        const string SELECT = "SELECT i.*";
        /// <summary>
        /// Only item columns are selected (i.*). The inner join drops any PMOI row with no matching
        /// PMOH header. NOLOCK lets these reads see rows that are not yet committed.
        /// </summary>
        const string FROM = @"FROM PMOH h WITH (NOLOCK)
                                INNER JOIN PMOI i WITH (NOLOCK) ON
                                    h.PMCo = i.PMCo AND
                                    h.Project = i.Project AND
                                    h.ACO = i.ACO";

        /// <summary>
        /// Sorts lines by company, project, ACO and then item number.
        /// </summary>
        const string ORDERBY = "ORDER BY PMCo, Project, ACO, ACOItem";
     
        public static IEnumerable<JObject> QueryByCompaniesWithCustomFields(IDbConnection connection, IEnumerable<int> companies)
        {
            // Each company id is wrapped in DbConnectionExtensions.InClauseValue, and the list is
            // passed as @Companies, which the query places inside IN (...).
            var paramCompanies = companies.Select(c => new DbConnectionExtensions.InClauseValue { Value = c }).ToList();

            var result = connection.QueryForJObjectWithCustomFields(
                $@"{SELECT} {FROM}
                    WHERE h.PMCo IN (@Companies)
                    {ORDERBY}", 
                new Dictionary<string, object> { { "@Companies", paramCompanies } });

            return result;
        }

        /// <summary>
        /// Returns every line of one ACO, selected by the header's company, project and ACO.
        /// </summary>
        public static IEnumerable<JObject> QueryByAcoWithCustomFields(IDbConnection connection, AcoKey naturalKey)
        {
            var result = connection
                .QueryForJObjectWithCustomFields(
                    $@"{SELECT} {FROM}
                    WHERE 
                        h.PMCo = @PMCo AND
                        h.Project = @Project AND
                        h.ACO  = @ACO
                    {ORDERBY}", 
                    new Dictionary<string, object>{ 
                        {"@PMCo", naturalKey.PMCo},
                        {"@Project", naturalKey.Project},
                        {"@ACO", naturalKey.ACO} 
                    });

            return result;
        }

        /// <summary>
        /// Reads PMOI alone, with no header join, so a line is found by KeyID even if it has no
        /// header. Returns null when no row matches.
        /// </summary>
        public static JObject QueryByKeyID(int keyID, IDbTransaction transaction)
        {
            var result = transaction.Connection.QueryFirstOrDefault(
                $@"{SELECT} FROM PMOI i WITH (NOLOCK) 
                    WHERE 
                        i.KeyID = @keyID
                    {ORDERBY}", 
                new { keyID }, transaction);

            return (result != null) ?
                JObject.FromObject(result) :
                null;
        }


        /// <summary>
        /// The AcoLineKey object itself is the parameter source, so its PMCo, Project, ACO and
        /// ACOItem properties supply the matching @ names.
        /// </summary>
        public static JObject QueryByNaturaKey(AcoLineKey acoLineKey, IDbTransaction transaction)
        {
            var result = transaction.Connection.QueryFirstOrDefault(
                $@"{SELECT} {FROM}
                    WHERE 
                        h.PMCo = @PMCo AND
                        h.Project = @Project AND
                        h.ACO  = @ACO AND
                        i.ACOItem  = @ACOItem
                    {ORDERBY}", 
                    acoLineKey, transaction);

            return (result != null) ?
                JObject.FromObject(result) :
                null;
        }

        /// <summary>
        /// Returns one more than the highest ACOItem in the ACO, or 1 when the ACO has no lines.
        /// For example, items 1, 2 and 5 give 6. Only PMCo, Project and ACO from the key are used.
        /// The aggregate always yields a row, so the int default of 0 is not returned here.
        /// </summary>
        public static int GetNextACOItem(AcoLineKey acoLineKey, IDbTransaction transaction)
        {
            var result = transaction.Connection.QueryFirstOrDefault<int>(
                @"SELECT ISNULL(MAX(i.ACOItem) + 1, 1) 
                  FROM 
                    PMOH p WITH(NOLOCK) 
                    JOIN PMOI i WITH(NOLOCK) ON
	                    p.PMCo = i.PMCo AND
	                    p.Project = i.Project AND
	                    p.ACO = i.ACO
                WHERE 
                    p.PMCo = @PMCo AND 
                    p.Project = @Project AND 
                    p.ACO = @ACO",
                acoLineKey, transaction);

            return result;
        }

        /// <summary>
        /// Same as QueryByAcoWithCustomFields, but the WHERE text and its parameters both come from
        /// ApprovedChangeOrderDataAccess, and it runs inside the given transaction.
        /// </summary>
        public static IEnumerable<JObject> QueryByNaturalKeyWithCustomFields(IDbTransaction transaction, AcoKey naturalKey)
        {
            var result = transaction.Connection
                .QueryForJObjectWithCustomFields(
                    $@"
                    {SELECT}
                    {FROM}
                    WHERE 
                        {ApprovedChangeOrderDataAccess.WhereFilters(naturalKey)}
                    {ORDERBY}
                ", ApprovedChangeOrderDataAccess.WhereParameters(naturalKey), transaction: transaction);

            return result;
        }

        /// <summary>
        /// Dapper maps the selected item columns onto a new AcoLineKey. This fills in the remaining
        /// key fields from either a KeyID-only key or a natural key. Returns null when nothing
        /// matches, and QuerySingleOrDefault throws if more than one row matches.
        /// </summary>
        public static AcoLineKey QueryCompleteKey(AcoLineKey key, IDbTransaction transaction)
        {
            var result = transaction.Connection
                .QuerySingleOrDefault<AcoLineKey>(
                    $@"
                    {SELECT}
                    {FROM}
                    WHERE {WhereFilters(key)}
                ", key, transaction);


            return result;
        }

       
        /// <summary>
        /// Returns FixedAmount when FixedAmountYN is 'Y', otherwise PendingAmount, for the PMOI row
        /// linked to the given PCO item. QuerySingle throws when zero rows or more than one row
        /// match.
        /// </summary>
        public static decimal GetApprovedAmtFromPCO(PcoLineKey key, IDbTransaction transaction)
        {
            return transaction.Connection
                .QuerySingle<decimal>(
                    $@"SELECT 
	                CASE
	                    WHEN FixedAmountYN = 'Y' 
                            THEN FixedAmount
    	                    ELSE PendingAmount
	                END
                FROM PMOI with(NOLOCK)
                WHERE 
	                PMCo = @PMCo AND
	                Project = @Project AND
	                PCOType = @PCOType AND
	                PCO  = @PCO AND
                    PCOItem = @PCOItem", key, transaction);
        }

        /// <summary>
        /// This query has no ORDER BY, so the order of the returned rows is not fixed. Each row is
        /// converted through a JArray into a list of tokens.
        /// </summary>
        internal static IEnumerable<JToken> QueryByAco(AcoKey key, IDbTransaction transaction)
        {
            var result = transaction.Connection
                .Query(
                    $@"
                    {SELECT}
                    {FROM}
                    WHERE 
                        h.PMCo = @PMCo AND
                        h.Project = @Project AND
                        h.ACO = @ACO
                ", new Dictionary<string, object> {
                        { "@PMCo", key.PMCo },
                        { "@Project", key.Project },
                        { "@ACO", key.ACO }
                    }, transaction);

            if (result == null)
                return null;
            else
                return JArray.FromObject(result).ToList();
        }

        /// <summary>
        /// Returns null when no line matches. SingleOrDefault throws when the filter matches more
        /// than one line.
        /// </summary>
        public static JObject QueryByLineKey(AcoLineKey key, IDbTransaction transaction)
        {
            var result = transaction.Connection
                .QueryForJObjectWithCustomFields(
                    $@"
                    {SELECT}
                    {FROM}
                    WHERE 
                        {WhereFilters(key)}
                ", WhereParameters(key), transaction: transaction)
                .SingleOrDefault();

            return result;
        }

        /// <summary>
        /// Counts the lines of the whole ACO that have no PCO link. The AcoKey is passed directly,
        /// so its property names must match the parameters used by
        /// ApprovedChangeOrderDataAccess.WhereFilters.
        /// </summary>
        public static int CountAllAcoOnly(AcoKey key, IDbTransaction transaction)
        {
            var result = transaction.Connection
                .ExecuteScalar<int>(
                    $@"
                    SELECT COUNT(0)
                    FROM PMOH h WITH (NOLOCK)
                    INNER JOIN PMOI i WITH (NOLOCK) ON
                        h.PMCo = i.PMCo AND
                        h.Project = i.Project AND
                        h.ACO = i.ACO
                    WHERE
                        {ApprovedChangeOrderDataAccess.WhereFilters(key)} AND
                        PCO IS NULL
                ", key, transaction);


            return result;
        }

        /// <summary>
        /// Counts every line of the ACO, whether or not it is linked to a PCO.
        /// </summary>
        public static int CountAllPcoRelated(AcoKey key, IDbTransaction transaction)
        {
            var result = transaction.Connection
                .ExecuteScalar<int>(
                    $@"
                    SELECT COUNT(0)
                    FROM PMOH h WITH (NOLOCK)
                    INNER JOIN PMOI i WITH (NOLOCK) ON
                        h.PMCo = i.PMCo AND
                        h.Project = i.Project AND
                        h.ACO = i.ACO
                    WHERE {ApprovedChangeOrderDataAccess.WhereFilters(key)}
                ", key, transaction);


            return result;
        }

        /// <summary>
        /// Gives 1 or 0 for a single line: 1 only if the line exists and has no PCO.
        /// </summary>
        public static int CountAcoOnly(AcoLineKey key, IDbTransaction transaction)
        {
            var result = transaction.Connection
                .ExecuteScalar<int>(
                    $@"
                    SELECT COUNT(0)
                    FROM PMOH h WITH (NOLOCK)
                    INNER JOIN PMOI i WITH (NOLOCK) ON
                        h.PMCo = i.PMCo AND
                        h.Project = i.Project AND
                        h.ACO = i.ACO
                    WHERE
                        {WhereFilters(key)} AND
                        PCO IS NULL
                ", key, transaction);


            return result;
        }

        /// <summary>
        /// Counts the single line, whether or not it is linked to a PCO.
        /// </summary>
        public static int CountPcoRelated(AcoLineKey key, IDbTransaction transaction)
        {
            var result = transaction.Connection
                .ExecuteScalar<int>(
                    $@"
                    SELECT COUNT(0)
                    FROM PMOH h WITH (NOLOCK)
                    INNER JOIN PMOI i WITH (NOLOCK) ON
                        h.PMCo = i.PMCo AND
                        h.Project = i.Project AND
                        h.ACO = i.ACO
                    WHERE {WhereFilters(key)}
                ", key, transaction);


            return result;
        }

        /// <summary>
        /// Deletes the line only when its PCO is null. A line created from a PCO is left in place.
        /// </summary>
        public static void DeleteAcoOnly(AcoLineKey key, IDbTransaction transaction)
        {
            transaction.Connection
                .Execute(
                    $@"DELETE i FROM PMOI i WHERE {WhereFilters(key)} AND PCO IS NULL", key, transaction);
        }

        /// <summary>
        /// Deletes every line of the ACO that has no PCO. It joins PMOH the same way as the queries
        /// that use this header-level filter.
        /// </summary>
        public static void DeleteAllAcoOnly(AcoKey key, IDbTransaction transaction)
        {
            transaction.Connection
                .Execute(
                    $@"DELETE i
                      FROM PMOI i
                      INNER JOIN PMOH h ON
                        h.PMCo = i.PMCo AND
                        h.Project = i.Project AND
                        h.ACO = i.ACO
                      WHERE {ApprovedChangeOrderDataAccess.WhereFilters(key)} AND PCO IS NULL", ApprovedChangeOrderDataAccess.WhereParameters(key), transaction);
        }

        /// <summary>
        /// Deletes the line whatever its PCO link is.
        /// </summary>
        public static void DeletePcoRelated(AcoLineKey key, IDbTransaction transaction)
        {
            transaction.Connection
                .Execute(
                    $@"DELETE i FROM PMOI i WHERE {WhereFilters(key)}", key, transaction);
        }

        /// <summary>
        /// Deletes every line of the ACO, including lines linked to a PCO.
        /// </summary>
        public static void DeleteAllPcoRelated(AcoKey key, IDbTransaction transaction)
        {
            transaction.Connection
                .Execute(
                    $@"DELETE i
                      FROM PMOI i
                      INNER JOIN PMOH h ON
                        h.PMCo = i.PMCo AND
                        h.Project = i.Project AND
                        h.ACO = i.ACO
                      WHERE {ApprovedChangeOrderDataAccess.WhereFilters(key)}", ApprovedChangeOrderDataAccess.WhereParameters(key), transaction);
        }

        /// <summary>
        /// Calls vspPMUnapproveItem with the ACO line and the PCO line it came from. Company and
        /// project are taken from acoLineKey, and type, PCO and item from pcoLineKey.
        /// </summary>
        public static void UnnaprovePcoRelated(AcoLineKey acoLineKey, PcoLineKey pcoLineKey, IDbTransaction transaction)
        {
            var parameters = new DynamicParameters();

            parameters.Add("@pmco", acoLineKey.PMCo, direction: ParameterDirection.Input);
            parameters.Add("@project", acoLineKey.Project, direction: ParameterDirection.Input);
            parameters.Add("@pcotype", pcoLineKey.PCOType, direction: ParameterDirection.Input);
            parameters.Add("@pco", pcoLineKey.PCO, direction: ParameterDirection.Input);
            parameters.Add("@pcoitem", pcoLineKey.PCOItem, direction: ParameterDirection.Input);
            parameters.Add("@aco", acoLineKey.ACO, direction: ParameterDirection.Input);
            parameters.Add("@acoitem", acoLineKey.ACOItem, direction: ParameterDirection.Input);
            // ReturnValue direction captures the procedure's RETURN status, and a nonzero status
            // is treated as failure below.
            parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
            parameters.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);

            transaction.Connection.Execute("vspPMUnapproveItem", parameters, transaction, commandType: CommandType.StoredProcedure);

            // Output and return values can be read only after Execute has completed.
            var rCode = parameters.Get<int>("@rcode");
            var msg = parameters.Get<string>("@msg");

            // The exception carries the procedure's @msg, which is up to 255 characters.
            if (rCode != 0) throw new Exception($"Error while executing vspPMUnapproveItem: {msg}");
        }
        #region helpers
        /// <summary>
        /// Builds the single-line filter. If KeyIdOnly is true it matches on KeyID; otherwise it
        /// matches on all four natural key columns. The columns use the alias i, so every query
        /// that uses this filter must alias PMOI as i. The parameter names must stay in step with
        /// WhereParameters.
        /// </summary>
        public static string WhereFilters(AcoLineKey key)
        {
            if (!key.KeyIdOnly())
                return "i.PMCo = @PMCo AND i.Project = @Project AND i.ACO = @ACO AND i.ACOItem = @ACOItem";
            else
                return "i.KeyID = @KeyID";
        }

        public static Dictionary<string, object> WhereParameters(AcoLineKey key)
        {
            if (!key.KeyIdOnly())
                return new Dictionary<string, object> {
                        { "@PMCo", key.PMCo },
                        { "@Project", key.Project },
                        { "@ACO", key.ACO },
                        { "@ACOItem", key.ACOItem }
                    };
            else
                return new Dictionary<string, object> {
                        { "@KeyID", key.KeyID }
                    };
        }
        #endregion
    }
}
