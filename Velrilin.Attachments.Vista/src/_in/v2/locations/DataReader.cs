/*
 * Reads IN locations (INLM) as JObjects with custom fields and attaches each location's
 * INLocationRole rows as "Roles" and its INLocationApprovalProcess rows as "Workflow".
 * GetViewpointObjects streams all locations of each company in the squashed company config,
 * running the three queries per company on one connection and joining child rows to their parent
 * by INCo and Loc. GetViewpointObject fetches one location by KeyID or by INCo and Loc and joins
 * only that location's children in the same way. Per-column trim dictionaries are applied through
 * the queries, and both joins share one match function and one list of child properties.
 */
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ExtensionMethods;
using GnetLogger;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System;

namespace Velrilin.Attachments.Vista._in.v2.locations
{
    public class DataReader : DataReaderBase
    {
        /// <summary>
        /// Passed as ChildPropertiesToRemove to both child joins; they are the same two columns the
        /// match function compares between parent and child.
        /// </summary>
        readonly List<string> _locationChildPropertiesToRemove = new List<string>() { "INCo", "Loc" };
        /// <summary>
        /// Keyed by INLM column name and passed as propertyOperations to the location query, so
        /// each listed column gets TrimTrailingWhiteSpace.
        /// </summary>
        readonly Dictionary<string, Func<JProperty, JProperty>> _locationPropertiesTrimDictionary = new Dictionary<string, Func<JProperty, JProperty>>
        {
            {"Loc", JPropertyExtensions.TrimTrailingWhiteSpace},
            {"MailAddress", JPropertyExtensions.TrimTrailingWhiteSpace},
            {"MailCity", JPropertyExtensions.TrimTrailingWhiteSpace},
            {"MailState", JPropertyExtensions.TrimTrailingWhiteSpace},
            {"MailZip", JPropertyExtensions.TrimTrailingWhiteSpace},
            {"MailAddress2", JPropertyExtensions.TrimTrailingWhiteSpace},
            {"ShipAddress", JPropertyExtensions.TrimTrailingWhiteSpace},
            {"ShipCity", JPropertyExtensions.TrimTrailingWhiteSpace},
            {"ShipState", JPropertyExtensions.TrimTrailingWhiteSpace},
            {"ShipZip", JPropertyExtensions.TrimTrailingWhiteSpace},
            {"ShipAddress2", JPropertyExtensions.TrimTrailingWhiteSpace},
            {"TaxCode", JPropertyExtensions.TrimTrailingWhiteSpace},
            {"Job", JPropertyExtensions.TrimTrailingWhiteSpace},
            {"Equipment", JPropertyExtensions.TrimTrailingWhiteSpace},
            {"InvReviewer", JPropertyExtensions.TrimTrailingWhiteSpace},
            {"PurReviewer", JPropertyExtensions.TrimTrailingWhiteSpace},
            {"ReviewerGroup", JPropertyExtensions.TrimTrailingWhiteSpace},

           };
        /// <summary>
        /// Column operations for INLocationRole rows; Loc is included so role rows compare against
        /// parents whose Loc went through the same trim.
        /// </summary>
        readonly Dictionary<string, Func<JProperty, JProperty>> _locationRolesPropertiesTrimDictionary = new Dictionary<string, Func<JProperty, JProperty>>
        {
            {"Loc", JPropertyExtensions.TrimTrailingWhiteSpace},
            {"VPUserName", JPropertyExtensions.TrimTrailingWhiteSpace},
            {"Role", JPropertyExtensions.TrimTrailingWhiteSpace},

            };
        /// <summary>
        /// Column operations for INLocationApprovalProcess rows, with Loc trimmed for the same
        /// matching reason as the roles.
        /// </summary>
        readonly Dictionary<string, Func<JProperty, JProperty>> _locationWorkFlowsPropertiesTrimDictionary = new Dictionary<string, Func<JProperty, JProperty>>
        {
            {"Loc", JPropertyExtensions.TrimTrailingWhiteSpace},
            {"DocType", JPropertyExtensions.TrimTrailingWhiteSpace},
            {"Process", JPropertyExtensions.TrimTrailingWhiteSpace},

            };

        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger)
        {

        }
        private static Dictionary<string, object> CoQueryParameter(int company)
        {
            return new Dictionary<string, object>() { { "@Co", company } };
        }
        private static Dictionary<string, object> INCoLocQueryParameter(int inco, string loc)
        {
            return new Dictionary<string, object>() { { "@INCo", inco }, { "@Loc", loc } };
        }
        /// <summary>
        /// A parent and a child pair up only when both INCo and Loc are JToken-deep-equal; for
        /// example, parent {INCo: 1, Loc: "MAIN"} takes a role row with INCo 1 and Loc "MAIN" but
        /// not one with INCo 2.
        /// </summary>
        private static Func<JObject, JObject, bool> LocationParentChildMatchFunction()
        {
            return (JObject p, JObject c) =>
            {
                return JToken.DeepEquals(p["INCo"], c["INCo"]) && JToken.DeepEquals(p["Loc"], c["Loc"]);
            };
        }
        /// <summary>
        /// Lazy iterator: the queries for a company run only when the caller enumerates that far.
        /// Each company gets its own connection, which is disposed once that company's joined
        /// locations have all been yielded. All three queries sort by INCo and Loc first.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            foreach (var company in companyConfigSquashed.Companies)
            {
                using (var conn = GetOpenConnection())
                {
                    var results = JoinParentAndChildren(
                        conn.QueryForJObjectWithCustomFields(
                            sql: @"SELECT *
                            FROM INLM (NOLOCK)
                            WHERE INCo = @Co
                            ORDER BY INCo, Loc",
                            parameters: CoQueryParameter(company),
                            propertyOperations: _locationPropertiesTrimDictionary),
                            new DataReaderBase.ChildForJoin
                            {
                                ParentPropertyNameToCreate = "Roles",
                                Child = conn.QueryForJObjectWithCustomFields(
                                    sql: @"SELECT *
                                FROM INLocationRole (NOLOCK)
                                WHERE INCo = @Co
                                ORDER BY INCo, Loc, VPUserName, Role",
                                    parameters: CoQueryParameter(company),
                                    propertyOperations: _locationRolesPropertiesTrimDictionary),
                                Match = LocationParentChildMatchFunction(),
                                ChildPropertiesToRemove = _locationChildPropertiesToRemove
                            },
                            new DataReaderBase.ChildForJoin
                            {
                                ParentPropertyNameToCreate = "Workflow",
                                Child = conn.QueryForJObjectWithCustomFields(
                                    sql: @"SELECT *
                                FROM INLocationApprovalProcess (NOLOCK)
                                WHERE INCo = @Co
                                ORDER BY INCo, Loc, DocType",
                                    parameters: CoQueryParameter(company),
                                    propertyOperations: _locationWorkFlowsPropertiesTrimDictionary),
                                Match = LocationParentChildMatchFunction(),
                                ChildPropertiesToRemove = _locationChildPropertiesToRemove
                            },
                            null,
                            null,
                            null);

                    // Yielding inside the using block keeps the connection open until the caller
                    // moves past this company's last location or disposes the enumerator.
                    foreach (var result in results)
                    {
                        yield return result;
                    }
                }
            }
        }
        /// <summary>
        /// Returns one location with its Roles and Workflow children, or null when no INLM row
        /// matches the key.
        /// </summary>
        internal JObject GetViewpointObject(_Models.LocationsKey locationKey)
        {
            string whereCondition;
            Dictionary<string, object> queryParameters = new Dictionary<string, object>();
            // A nonzero KeyID takes precedence and the key's INCo and Loc are then ignored; for
            // example, {KeyID: 0, INCo: 1, Loc: "MAIN"} filters by INCo 1 and Loc "MAIN".
            if (locationKey.KeyID != 0)
            {
                whereCondition = " WHERE KeyID = @KeyID ";
                queryParameters.Add("@KeyID", locationKey.KeyID);
            }
            else
            {
                whereCondition = " WHERE INCo = @INCo AND Loc = @Loc ";
                queryParameters.Add("@INCo", locationKey.INCo);
                queryParameters.Add("@Loc", locationKey.Loc);
            }
            // whereCondition is one of the two fixed strings above; key values reach SQL only
            // through queryParameters.
            var query = $@"
                SELECT * 
                FROM INLM WITH (NOLOCK)  
                {whereCondition}";
            using (var conn = GetOpenConnection())
            {
                var INCoLocRecords = conn.QueryForJObjectWithCustomFields(query, queryParameters);
                var result = INCoLocRecords.FirstOrDefault();
                // No matching location: return null before any child query runs.
                if (result == null || result == null)
                    return null;
                // The child queries filter on @INCo and @Loc, which the KeyID path has not set
                // yet, so they are copied from the found row; this must happen before the child
                // queries below. @KeyID stays in the dictionary and is passed along with them.
                if (locationKey.KeyID != 0)
                {
                    queryParameters.Add("@INCo", result["INCo"].Value<int>());
                    queryParameters.Add("@Loc", result["Loc"].Value<string>());
                }
                // Role rows for this one location only, trimmed and matched the same way as in the
                // company-wide read.
                var LocationRoles = new DataReaderBase.ChildForJoin
                {
                    ParentPropertyNameToCreate = "Roles",
                    Child = conn.QueryForJObjectWithCustomFields(
                        sql: @"SELECT *
                    FROM INLocationRole (NOLOCK)
                    WHERE INCo = @INCo AND Loc = @Loc
                    ORDER BY INCo, Loc, VPUserName, Role",
                        parameters: queryParameters,

                        propertyOperations: _locationRolesPropertiesTrimDictionary),
                    Match = LocationParentChildMatchFunction(),
                    ChildPropertiesToRemove = _locationChildPropertiesToRemove
                };
                var LocationWorkFlow = new DataReaderBase.ChildForJoin
                {
                    ParentPropertyNameToCreate = "Workflow",
                    Child = conn.QueryForJObjectWithCustomFields(
                        sql: @"SELECT *
                    FROM INLocationApprovalProcess (NOLOCK)
                    WHERE INCo = @INCo AND Loc = @Loc
                    ORDER BY INCo, Loc, DocType",
                        parameters: queryParameters,

                        propertyOperations: _locationWorkFlowsPropertiesTrimDictionary),
                    Match = LocationParentChildMatchFunction(),
                    ChildPropertiesToRemove = _locationChildPropertiesToRemove
                };
                // Joins the parent query result with its two child sets and returns the first
                // joined location.
                return JoinParentAndChildren(INCoLocRecords, LocationRoles, LocationWorkFlow, null, null, null).FirstOrDefault();
            }
        }
    }
}
