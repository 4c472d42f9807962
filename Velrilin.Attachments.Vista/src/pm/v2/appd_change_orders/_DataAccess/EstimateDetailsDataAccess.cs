/*
 * Reads and deletes estimate lines (PMOL rows) of approved change orders through Dapper. Every
 * read joins the header PMOH to the item PMOI to the line PMOL and returns only the line columns.
 * Results come back as JObjects, either from QueryForJObjectWithCustomFields or by converting
 * Dapper's dynamic rows with JObject.FromObject. Methods that take a required transaction run on
 * transaction.Connection, so that transaction must be open and bound to a connection. The bulk
 * deletes take their WHERE text and parameters from ApprovedChangeOrderDataAccess and
 * LineItemsDataAccess.
 */
using Dapper;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Models;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Velrilin.Attachments.Vista.pm.v2.appd_change_orders._DataAccess
{
    public static class EstimateDetailsDataAccess
    {
        const string SELECT = @" SELECT l.* ";

        /// <summary>
        /// The header-to-item join matches company, project and ACO, and the item-to-line join adds
        /// ACOItem, so each line is tied to its own item and, through it, to its header.
        /// </summary>
        const string FROM = @" FROM PMOH h WITH (NOLOCK)
                INNER JOIN PMOI i WITH (NOLOCK) ON
                    h.PMCo = i.PMCo AND
                    h.Project = i.Project AND
                    h.ACO = i.ACO
                INNER JOIN PMOL l WITH (NOLOCK) ON
                    i.PMCo = l.PMCo AND
                    i.Project = l.Project AND
                    i.ACO = l.ACO AND
                    i.ACOItem = l.ACOItem ";

        const string ORDERBY = @" ORDER BY PMCo, Project, ACO, ACOItem, Phase, PhaseGroup, CostType";

        /// <summary>
        /// Returns the lines of every ACO whose header company is in companies, sorted by company,
        /// project, ACO, item, phase, phase group and cost type, with timeout 60 passed to the
        /// helper.
        /// </summary>
        public static IEnumerable<JObject> QueryByCompanies(IDbConnection connection, IEnumerable<int> companies)
        {

            // Each company id is wrapped in an InClauseValue and materialized with ToList, so
            // companies is enumerated once, here, and the whole list goes in as the single
            // @Companies value of the IN clause.
            var companyClauses = companies.Select(c => new DbConnectionExtensions.InClauseValue { Value = c }).ToList();

            return connection.QueryForJObjectWithCustomFields(
                
                $@" SELECT l.* 
                     FROM PMOH h WITH (NOLOCK)
                INNER JOIN PMOI i WITH (NOLOCK) ON
                    h.PMCo = i.PMCo AND
                    h.Project = i.Project AND
                    h.ACO = i.ACO
                INNER JOIN PMOL l WITH (NOLOCK) ON
                    i.PMCo = l.PMCo AND
                    i.Project = l.Project AND
                    i.ACO = l.ACO AND
                    i.ACOItem = l.ACOItem 
                    WHERE h.PMCo IN (@Companies)
                     ORDER BY PMCo, Project, ACO, ACOItem, Phase, PhaseGroup, CostType",
                                                    new Dictionary<string, object>
                                                    {
                                                         {"@Companies", companyClauses}
                                                    },
                                                     timeout: 60);
        }


        /// <summary>
        /// Returns all estimate lines of one approved change order across its items, inside the
        /// given transaction if any.
        /// </summary>
        public static IEnumerable<JObject> QueryByAcoWithCustomFields(IDbConnection connection, AcoKey acoKey, IDbTransaction transaction = null)
        {
            // Parameter names carry the @ prefix to match the placeholders, and transaction is
            // passed on unchanged, including its default of null.
            return connection.QueryForJObjectWithCustomFields(
               $@" SELECT l.* 
                    FROM PMOH h WITH (NOLOCK)
                INNER JOIN PMOI i WITH (NOLOCK) ON
                    h.PMCo = i.PMCo AND
                    h.Project = i.Project AND
                    h.ACO = i.ACO
                INNER JOIN PMOL l WITH (NOLOCK) ON
                    i.PMCo = l.PMCo AND
                    i.Project = l.Project AND
                    i.ACO = l.ACO AND
                    i.ACOItem = l.ACOItem 
                   WHERE 
                        h.PMCo = @PMCo AND
                        h.Project = @Project AND
                        h.ACO  = @ACO
                    ORDER BY PMCo, Project, ACO, ACOItem, Phase, PhaseGroup, CostType",
                                                    new Dictionary<string, object>
                                                    {
                                                         {"@PMCo", acoKey.PMCo},
                                                         {"@Project", acoKey.Project},
                                                         {"@ACO", acoKey.ACO},

                                                    }, transaction: transaction);
        }


        public static JObject QueryByNaturalKey(AcoLineEstimateKey naturalKey, IDbTransaction transaction)
        {

            // QuerySingleOrDefault yields null when nothing matches and throws when more than one
            // row matches, so the key must select at most one line.
            dynamic record = transaction.Connection.QuerySingleOrDefault(
              $@" SELECT l.* 
                    FROM PMOH h WITH (NOLOCK)
                INNER JOIN PMOI i WITH (NOLOCK) ON
                    h.PMCo = i.PMCo AND
                    h.Project = i.Project AND
                    h.ACO = i.ACO
                INNER JOIN PMOL l WITH (NOLOCK) ON
                    i.PMCo = l.PMCo AND
                    i.Project = l.Project AND
                    i.ACO = l.ACO AND
                    i.ACOItem = l.ACOItem 
                   WHERE 
                        h.PMCo = @PMCo AND
                        h.Project = @Project AND
                        h.ACO = @ACO AND
                        i.ACOItem = @ACOItem AND
                        l.Phase = @Phase AND
                        l.CostType = @CostType
                    ORDER BY PMCo, Project, ACO, ACOItem, Phase, PhaseGroup, CostType",
                                                    naturalKey, transaction: transaction
            );

            // A found row is converted to a JObject of its columns, and a miss returns null rather
            // than an empty object.
            return record != null ? JObject.FromObject(record) : null;
        }

        /// <summary>
        /// This is an iterator method, so nothing runs, including the query, until the caller
        /// enumerates the result; the transaction must still be open then, and each new enumeration
        /// runs the query again.
        /// </summary>
        public static IEnumerable<JObject> QueryByAcoLineKey(AcoLineKey acoLineKey, IDbTransaction transaction)
        {

            // The WHERE text comes from LineItemsDataAccess.WhereFilters(acoLineKey), while the
            // values come from acoLineKey's own members, so every placeholder that filter writes
            // must match one of those member names.
            IEnumerable<dynamic> items =
                  transaction.Connection.Query(
              $@" SELECT l.* 
                    FROM PMOH h WITH (NOLOCK)
                INNER JOIN PMOI i WITH (NOLOCK) ON
                    h.PMCo = i.PMCo AND
                    h.Project = i.Project AND
                    h.ACO = i.ACO
                INNER JOIN PMOL l WITH (NOLOCK) ON
                    i.PMCo = l.PMCo AND
                    i.Project = l.Project AND
                    i.ACO = l.ACO AND
                    i.ACOItem = l.ACOItem 
                    WHERE
                    {LineItemsDataAccess.WhereFilters(acoLineKey)}
                    ORDER BY PMCo, Project, ACO, ACOItem, Phase, PhaseGroup, CostType",
                   acoLineKey, transaction: transaction);

            foreach (dynamic item in items)
            {
                yield return JObject.FromObject(item);
            }
        }



        /// <summary>
        /// Looks up one line by its KeyID and returns null when no row has that KeyID.
        /// </summary>
        public static JObject QueryByKeyID(long keyID, IDbTransaction transaction)
        {

            dynamic record = transaction.Connection.QuerySingleOrDefault(
             $@" SELECT l.* 
                    FROM PMOH h WITH (NOLOCK)
                INNER JOIN PMOI i WITH (NOLOCK) ON
                    h.PMCo = i.PMCo AND
                    h.Project = i.Project AND
                    h.ACO = i.ACO
                INNER JOIN PMOL l WITH (NOLOCK) ON
                    i.PMCo = l.PMCo AND
                    i.Project = l.Project AND
                    i.ACO = l.ACO AND
                    i.ACOItem = l.ACOItem 
                   WHERE l.KeyID = @KeyID
                    ORDER BY PMCo, Project, ACO, ACOItem, Phase, PhaseGroup, CostType",
                                                    new { KeyID = keyID }, transaction: transaction);

            return record != null ? JObject.FromObject(record) : null;
        }

        /// <summary>
        /// Removes a single PMOL row chosen only by the KeyID member of key, and the statement
        /// ignores the key's other members.
        /// </summary>
        public static void Delete(AcoLineEstimateKey key, IDbTransaction transaction)
        {
            transaction.Connection.Execute(@"DELETE FROM [PMOL] WHERE [KeyID] = @KeyID", key, transaction: transaction);
        }
        /// <summary>
        /// Removes every estimate line of the ACO picked by
        /// ApprovedChangeOrderDataAccess.WhereFilters(key). The filter text and
        /// WhereParameters(key) are built from the same key, so their placeholder names line up.
        /// The joins to PMOI and PMOH let that filter refer to i and h columns.
        /// </summary>
        public static void DeleteAllEstimates(AcoKey key, IDbTransaction transaction)
        {
            transaction.Connection.Execute(@"
                    DELETE l FROM PMOL l
                    INNER JOIN PMOI i WITH (NOLOCK) ON
                        l.PMCo = i.PMCo AND
                        l.Project = i.Project AND
                        l.ACO = i.ACO
                    INNER JOIN PMOH h ON
	                    h.PMCo = l.PMCo AND 
	                    h.Project = l.Project AND
	                    h.ACO = l.ACO
                    WHERE
	                    " + pm.v2.appd_change_orders._DataAccess.ApprovedChangeOrderDataAccess.WhereFilters(key) + @"
                ", ApprovedChangeOrderDataAccess.WhereParameters(key), transaction: transaction);
        }

        /// <summary>
        /// Runs the same bulk delete narrowed by an ACO line key, with the filter and its
        /// parameters taken from LineItemsDataAccess.
        /// </summary>
        public static void DeleteAllEstimates(AcoLineKey key, IDbTransaction transaction)
        {
            transaction.Connection.Execute(@"
                    DELETE l FROM PMOL l
                    INNER JOIN PMOI i WITH (NOLOCK) ON
                        l.PMCo = i.PMCo AND
                        l.Project = i.Project AND
                        l.ACO = i.ACO
                    INNER JOIN PMOH h ON
	                    h.PMCo = l.PMCo AND 
	                    h.Project = l.Project AND
	                    h.ACO = l.ACO
                    WHERE
	                    " + pm.v2.appd_change_orders._DataAccess.LineItemsDataAccess.WhereFilters(key) + @"
                ", LineItemsDataAccess.WhereParameters(key), transaction: transaction);
        }
    }
}
