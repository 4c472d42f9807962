/*
 * Reads payroll craft rows from PRCM and nests related rows from PRCC, PRCI, PRCS, PRCB and PRCH
 * under each craft, for the companies in the squashed company config. GetViewpointObjects opens
 * one connection and caps the parent query at the current PRCM maximum KeyID. It then builds one
 * ChildForJoin per child table and hands all six to JoinChildren, which pairs children with
 * parents by company and trimmed craft code. Each child helper reads its own KeyID ceiling,
 * filters by the same company list, trims strings as described by a matching _Models class and
 * lists the join keys to strip from nested rows.
 */
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.JsonUtilities;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.pr.v2.crafts._Models;
using System;
using static Velrilin.Attachments.Vista.DbConnectionExtensions;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;

namespace Velrilin.Attachments.Vista.pr.v2.crafts
{
    /// <summary>
    /// Supplies craft objects by overriding GetViewpointObjects.
    /// </summary>
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger)
        {
        }

        /// <summary>
        /// This is an iterator method, so none of the body runs until the caller starts
        /// enumerating. The using block keeps the connection open until enumeration finishes or the
        /// enumerator is disposed. One JObject is yielded per parent row returned by JoinChildren.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                // Wraps each company number as an InClauseValue; the same list is passed as the
                // @PRCo_List value to the parent query and to all six child queries.
                var companyInList = companyConfigSquashed.Companies.Select(c => new InClauseValue { Value = c }).ToList();

                // Declared outside the try because C# does not allow yield return inside a try
                // block that has a catch clause; setup happens in the try and yielding happens
                // after it.
                IEnumerable<JObject> parentObjectsGrouped;
                try
                {
                    // Reads the PRCM KeyID ceiling before anything else; parent rows with a higher
                    // KeyID are left out of this run.
                    var prcmMaxKeyId = conn.QueryMaxKeyIdFromView("PRCM", Logger);
                    // With a null ceiling the method yields nothing and no child table is queried,
                    // and leaving the using block still disposes the connection.
                    if (!prcmMaxKeyId.HasValue) yield break;

                    // The ceiling is known to have a value here, so the parent query's
                    // interpolated bound is always a number.
                    var parentCrafts = GetParentCrafts(conn, companyInList, prcmMaxKeyId);

                    // All six child helpers are called here in argument order, each doing its own
                    // max-KeyID lookup, before JoinChildren receives their descriptions.
                    parentObjectsGrouped = parentCrafts.JoinChildren(
                        GetChildClasses(conn, companyInList),
                        GetChildAddonEarnings(conn, companyInList),
                        GetChildDednLIabs(conn, companyInList),
                        GetChildCappedCodes(conn, companyInList),
                        GetChildCappedBasis(conn, companyInList),
                        GetChildHolidays(conn, companyInList));
                }
                catch (Exception ex)
                {
                    // Logs the failure, then rethrows with a bare throw so the caller still sees
                    // the original exception and stack trace.
                    Logger.Error(ex);
                    throw;
                }

                foreach (var objGrouped in parentObjectsGrouped)
                {
                    yield return objGrouped;
                }
            }
        }

        /// <summary>
        /// Selects every PRCM column for the listed companies up to the given KeyID, with string
        /// trimming driven by CraftAttributes and a 60-second timeout.
        /// </summary>
        private IEnumerable<JObject> GetParentCrafts(SqlConnection conn, List<InClauseValue> companyInList, long? prcmMaxKeyId)
        {


            // Rows are ordered by PRCo then Craft, the same leading keys that every child query
            // orders by.
            return conn.QueryForJObjectWithCustomFields(
                $@"
                            SELECT * 
                            FROM PRCM WITH (NOLOCK) 
                            WHERE PRCo in (@PRCo_List)
                            AND KeyID <= {prcmMaxKeyId}
                            ORDER by PRCo, Craft", new Dictionary<string, object>
                {
                    { "@PRCo_List",companyInList },
                }, timeout: 60, propertyOperations: GetTrimForStringProps<CraftAttributes>());
        }

        /// <summary>
        /// Describes the PRCC rows to nest under each craft as Classes, with defaults for
        /// CalcMethod ("S") and the four rates ("0") passed as propertiesToAddIfNotSelected.
        /// </summary>
        private Velrilin.Attachments.JsonUtilities.ChildForJoin GetChildClasses(SqlConnection conn, List<InClauseValue> companyInList)
        {

            // If PRCC yields no ceiling, GetValueOrDefault turns it into 0, so the filter becomes
            // KeyID <= 0.
            var prccMaxKeyId = conn.QueryMaxKeyIdFromView("PRCC", Logger);

            // Match pairs a class with a craft when the PRCo tokens are deep-equal and the Craft
            // strings agree after TrimEnd, so "EL  " matches "EL". PRCo and Craft are listed in
            // ChildPropertiesToRemove because the parent already carries them.
            return new Velrilin.Attachments.JsonUtilities.ChildForJoin
            {
                ParentPropertyNameToCreate = "Classes",
                Child = conn.QueryForJObjectWithCustomFields(
                $@"
                SELECT * 
                FROM PRCC WITH (NOLOCK) 
                WHERE PRCo in (@PRCo_List)
                AND KeyID <= {prccMaxKeyId.GetValueOrDefault()}
                ORDER by PRCo, Craft, Class", new Dictionary<string, object>
                {
                    { "@PRCo_List",companyInList },
                },
                propertiesToAddIfNotSelected: new List<JProperty>
                {
                    new JProperty("CalcMethod", "S"),
                    new JProperty("OldBasicHourlyRate", "0"),
                    new JProperty("NewBasicHourlyRate", "0"),
                    new JProperty("OldFringeBenefitRate", "0"),
                    new JProperty("NewFringeBenefitRate", "0")
                },
                timeout: 60,
                propertyOperations: GetTrimForStringProps<CraftClassesAttributes>()),
                Match = (p, c) => JToken.DeepEquals(p["PRCo"], c["PRCo"])
                                    && p["Craft"].ToString().TrimEnd() == c["Craft"].ToString().TrimEnd(),
                ChildPropertiesToRemove = new List<string> { "PRCo", "Craft" },
            };
        }

        /// <summary>
        /// Nests PRCI rows whose EDLType is 'E' as AddonEarnings. GetChildDednLIabs takes the rows
        /// whose EDLType is not 'E', so the two filters divide PRCI between them, though a row with
        /// a NULL EDLType satisfies neither condition.
        /// </summary>
        private Velrilin.Attachments.JsonUtilities.ChildForJoin GetChildAddonEarnings(SqlConnection conn, List<InClauseValue> companyInList)
        {
            // A null ceiling becomes 0 through GetValueOrDefault in the query text.
            var prciMaxKeyId = conn.QueryMaxKeyIdFromView("PRCI", Logger);

            var child = new Velrilin.Attachments.JsonUtilities.ChildForJoin
            {
                ParentPropertyNameToCreate = "AddonEarnings",
                Child = conn.QueryForJObjectWithCustomFields(
                $@"
                SELECT * 
                FROM PRCI p WITH(NOLOCK) 
                WHERE p.PRCo in (@PRCo_List)
                AND p.EDLType = 'E' 
                AND KeyID <= {prciMaxKeyId.GetValueOrDefault()} 
                ORDER BY PRCo, Craft, EDLType, EDLCode, Factor;",
                 new Dictionary<string, object>
                 {
                     { "@PRCo_List",companyInList },
                 }, timeout: 60, propertyOperations: GetTrimForStringProps<CraftAddonEarningsAttributes>()),
                 Match = (p, c) => JToken.DeepEquals(p["PRCo"], c["PRCo"])
                                    && p["Craft"].ToString().TrimEnd() == c["Craft"].ToString().TrimEnd(),
                 ChildPropertiesToRemove = new List<string> { "PRCo", "Craft" },
            };
            return child;
        }

        /// <summary>
        /// Uses the same PRCI table, join rule and removed keys as GetChildAddonEarnings but keeps
        /// the rows where EDLType &lt;&gt; 'E', with trimming also driven by
        /// CraftAddonEarningsAttributes.
        /// </summary>
        private Velrilin.Attachments.JsonUtilities.ChildForJoin  GetChildDednLIabs(SqlConnection conn, List<InClauseValue> companyInList)
        {
            // Reads the PRCI ceiling again, separately from GetChildAddonEarnings, so the two
            // lists can use different bounds if rows are added between the two calls.
            var prciMaxKeyId = conn.QueryMaxKeyIdFromView("PRCI", Logger);

            var child = new Velrilin.Attachments.JsonUtilities.ChildForJoin
            {
                ParentPropertyNameToCreate = "DednLIabs",
                Child = conn.QueryForJObjectWithCustomFields(
                $@"
                SELECT * 
                FROM PRCI p WITH(NOLOCK) 
                WHERE p.PRCo in (@PRCo_List)
                AND p.EDLType <> 'E' 
                AND KeyID <= {prciMaxKeyId.GetValueOrDefault()} 
                ORDER BY PRCo, Craft, EDLType, EDLCode, Factor;",
                new Dictionary<string, object>
                {
                    { "@PRCo_List",companyInList },
                }, timeout: 60, propertyOperations: GetTrimForStringProps<CraftAddonEarningsAttributes>()),
                Match = (p, c) => JToken.DeepEquals(p["PRCo"], c["PRCo"])
                                    && p["Craft"].ToString().TrimEnd() == c["Craft"].ToString().TrimEnd(),
                ChildPropertiesToRemove = new List<string> { "PRCo", "Craft" },
            };
            return child;
        }

        /// <summary>
        /// Nests PRCS rows as CappedCodes, ordered within each craft by Seq; a missing ceiling
        /// becomes KeyID &lt;= 0.
        /// </summary>
        private Velrilin.Attachments.JsonUtilities.ChildForJoin GetChildCappedCodes(SqlConnection conn, List<InClauseValue> companyInList)
        {
            var prcsMaxKeyId = conn.QueryMaxKeyIdFromView("PRCS", Logger);

            var child = new Velrilin.Attachments.JsonUtilities.ChildForJoin
            {
                ParentPropertyNameToCreate = "CappedCodes",
                Child = conn.QueryForJObjectWithCustomFields(
                $@"
                SELECT * 
                FROM PRCS p WITH(NOLOCK) 
                WHERE p.PRCo in (@PRCo_List)
                AND KeyID <= {prcsMaxKeyId.GetValueOrDefault()}  
                ORDER BY PRCo, Craft, Seq;",
                new Dictionary<string, object>
                {
                    { "@PRCo_List",companyInList },
                }, timeout: 60, propertyOperations: GetTrimForStringProps<CraftCappedCodesAttributes>()),
                Match = (p, c) => JToken.DeepEquals(p["PRCo"], c["PRCo"])
                                    && p["Craft"].ToString().TrimEnd() == c["Craft"].ToString().TrimEnd(),
                ChildPropertiesToRemove = new List<string> { "PRCo", "Craft" },
            };
            return child;
        }

        /// <summary>
        /// Nests PRCB rows as CappedBasis, ordered within each craft by ELType then ELCode.
        /// </summary>
        private Velrilin.Attachments.JsonUtilities.ChildForJoin GetChildCappedBasis(SqlConnection conn, List<InClauseValue> companyInList)
        {
            var prcbMaxKeyId = conn.QueryMaxKeyIdFromView("PRCB", Logger);

            var child = new Velrilin.Attachments.JsonUtilities.ChildForJoin
            {
                ParentPropertyNameToCreate = "CappedBasis",
                Child = conn.QueryForJObjectWithCustomFields(
                $@"
                SELECT * 
                FROM PRCB p WITH(NOLOCK) 
                WHERE p.PRCo in (@PRCo_List)
                AND KeyID <= {prcbMaxKeyId.GetValueOrDefault()}  
                ORDER BY PRCo, Craft, ELType, ELCode;",
                new Dictionary<string, object>
                {
                    { "@PRCo_List",companyInList },
                }, timeout: 60, propertyOperations: GetTrimForStringProps<CraftCappedBasisAttributes>()),
                Match = (p, c) => JToken.DeepEquals(p["PRCo"], c["PRCo"])
                                    && p["Craft"].ToString().TrimEnd() == c["Craft"].ToString().TrimEnd(),
                ChildPropertiesToRemove = new List<string> { "PRCo", "Craft" },
            };
            return child;
        }


        /// <summary>
        /// Nests PRCH rows as Holidays, ordered within each craft by Holiday; as with the other
        /// children, a missing PRCH ceiling becomes KeyID &lt;= 0.
        /// </summary>
        private Velrilin.Attachments.JsonUtilities.ChildForJoin GetChildHolidays(SqlConnection conn, List<InClauseValue> companyInList)
        {
            var prchMaxKeyId = conn.QueryMaxKeyIdFromView("PRCH", Logger);

            var child = new Velrilin.Attachments.JsonUtilities.ChildForJoin
            {
                ParentPropertyNameToCreate = "Holidays",
                Child = conn.QueryForJObjectWithCustomFields(
                $@"
                SELECT * 
                FROM PRCH p WITH(NOLOCK) 
                WHERE p.PRCo in (@PRCo_List)
                AND KeyID <= {prchMaxKeyId.GetValueOrDefault()}  
                ORDER BY PRCo, Craft, Holiday;",
                new Dictionary<string, object>
                {
                    { "@PRCo_List",companyInList },
                }, timeout: 60, propertyOperations: GetTrimForStringProps<CraftHolidaysAttributes>()),
                Match = (p, c) => JToken.DeepEquals(p["PRCo"], c["PRCo"])
                                    && p["Craft"].ToString().TrimEnd() == c["Craft"].ToString().TrimEnd(),
                ChildPropertiesToRemove = new List<string> { "PRCo", "Craft"},
            };
            return child;
        }
    }
}
