/*
 * Reads and deletes approved change order rows in the PMOH table, returns them as JSON objects,
 * and gets the next change order number. Lookups take either a list of companies or an AcoKey. For
 * an AcoKey, WhereFilters and WhereParameters choose between a KeyID filter and the PMCo, Project
 * and ACO triple, so the two must agree, and every query using them must alias PMOH as h. Methods
 * that take a transaction run on its connection. Reads use NOLOCK, so they can see uncommitted
 * rows instead of waiting on locks.
 */
namespace Velrilin.Attachments.Vista.pm.v2.appd_change_orders._DataAccess
{
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    using Dapper;
    using Newtonsoft.Json.Linq;
    using Velrilin.Attachments.Vista.Exceptions;
    using Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Models;

    public static class ApprovedChangeOrderDataAccess
    {
        public static IEnumerable<JObject> QueryByCompaniesWithCustomFields(IDbConnection connection, IEnumerable<int> companies)
        {
            // Each company id is wrapped in an InClauseValue and the list is built once, so the
            // input is enumerated a single time and passed as the @Companies value.
            var companiesEnumerableResult = companies.Select(
                c => new DbConnectionExtensions.InClauseValue
                         {
                             Value = c
                         })
                           .ToList();
            return connection.QueryForJObjectWithCustomFields(@"
                    SELECT *
                    FROM PMOH h WITH (NOLOCK)
                    WHERE PMCo IN (@Companies)
                    ORDER BY PMCo, Project, ACO
                ", new Dictionary<string, object>
                       {
                           {
                               "@Companies",
                               companiesEnumerableResult
                           }
                       });
        }

        /// <summary>
        /// Matches on PMCo, Project and ACO only, whatever KeyIdOnly reports, and returns null when
        /// no row matches.
        /// </summary>
        public static JObject QueryByNaturalKeyWithCustomFields(AcoKey naturalKey, IDbConnection connection, IDbTransaction transaction = null)
        {
            return connection.QueryForJObjectWithCustomFields(@"
                    SELECT *
                    FROM PMOH 
                        WITH (NOLOCK)
                    WHERE 
                        PMCo = @PMCo AND
                        Project = @Project AND
                        ACO  = @ACO
                    ORDER BY PMCo, Project, ACO
                ", new Dictionary<string, object>
                       {
                           {
                               "@PMCo",
                               naturalKey.PMCo
                           },
                           {
                               "@Project",
                               naturalKey.Project
                           },
                           {
                               "@ACO",
                               naturalKey.ACO
                           }
                       }, transaction: transaction).FirstOrDefault();
        }

        public static JObject QueryByNaturalKey(AcoKey naturalKey, IDbTransaction transaction)
        {
            // The AcoKey itself is the Dapper parameter object, so its properties bind by name to
            // whichever placeholders WhereFilters produced.
            var query = transaction.Connection.QueryFirstOrDefault(
                $@"
                    SELECT h.*
                    FROM PMOH h
                        WITH (NOLOCK)
                    WHERE 
                        {WhereFilters(naturalKey)}
                    ORDER BY PMCo, Project, ACO
                ", naturalKey, transaction);
            // QueryFirstOrDefault yields a dynamic row or null; the row is converted as is,
            // without the custom fields the other lookups add.
            return query == null ? null : JObject.FromObject(query);
        }

        public static void DeleteAco(AcoKey key, IDbTransaction transaction)
        {
            // Deletes every PMOH row the filter matches, using the same by-name key binding as
            // QueryByNaturalKey.
            transaction.Connection.Execute(
                $@"DELETE h FROM PMOH h WHERE {WhereFilters(key)}",
                key,
                transaction);
        }

        public static IEnumerable<JObject> GetAllPcoRelated(AcoKey key, IDbTransaction transaction)
        {
            // PMOH is joined in so the h-aliased filter applies, and DISTINCT gives one row for a
            // PCO even when several PMOI items link it to the same ACO.
            return transaction.Connection
                .QueryForJObjectWithCustomFields(
                    $@"
                    SELECT DISTINCT p.*
                    FROM PMOI i WITH (NOLOCK)
                    INNER JOIN PMOP p WITH (NOLOCK) ON 
	                    p.PMCo = i.PMCo AND 
	                    p.Project = i.Project AND
	                    p.PCO = i.PCO AND
	                    p.PCOType = i.PCOType
                    INNER JOIN PMOH h WITH (NOLOCK) ON
	                    h.PMCo = i.PMCo AND 
	                    h.Project = i.Project AND
	                    h.ACO = i.ACO
                    WHERE
                        {WhereFilters(key)}
                ", WhereParameters(key), transaction: transaction);
        }

        public static Dictionary<string, object> WhereParameters(AcoKey key)
        {
            // Mirrors WhereFilters: a key where KeyIdOnly is true yields "h.KeyID = @KeyID" there
            // and only the @KeyID entry here; any other key yields the three natural-key entries.
            if (!key.KeyIdOnly())
            {
                return new Dictionary<string, object>
                           {
                               {
                                   "@PMCo",
                                   key.PMCo
                               },
                               {
                                   "@Project",
                                   key.Project
                               },
                               {
                                   "@ACO",
                                   key.ACO
                               }
                           };
            }

            return new Dictionary<string, object>
                       {
                           {
                               "@KeyID",
                               key.KeyID
                           }
                       };
        }
        

        public static string GetNextAcoByNaturalKey(AcoKey naturalKey, IDbTransaction transaction)
        {
            // Asks the stored procedure for the next ACO number for the key's company and project;
            // the key's own ACO value is not passed.
            var (retCode, nextAco, miscarriedMsg) = StoredProcedures.GetNextPMDocNUM(naturalKey.PMCo, naturalKey.Project, "ACO", "PMACOS",  null, transaction);
            // A non-zero return code is treated as failure, and its message is thrown, so callers
            // never get a number from a failed call.
            if (retCode != 0)
            {
                throw new ActionErrorException("PCO", miscarriedMsg);
            }

            return nextAco;
        }

        public static string WhereFilters(AcoKey key)
        {
            // Both filters use the h alias, so any query built with this string must name PMOH as
            // h.
            return key.KeyIdOnly() ? "h.KeyID = @KeyID" : "h.PMCo = @PMCo AND h.Project = @Project AND h.ACO = @ACO";
        }
    }
}
