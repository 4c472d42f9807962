/*
 * Builds one document per configured PO company from POCO, with the company's POCOJCCT rows nested
 * as CloseJCExceptions and its POCOSMCT rows nested as CloseSMExceptions. All three queries run on
 * one open connection and share the same list of company numbers, and the joined results are
 * yielded one at a time.
 */
using System;
using Dapper;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ExtensionMethods;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace Velrilin.Attachments.Vista.po.v2.company_parameters
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger)
        {
        }

        /// <summary>
        /// The connection opened here stays open for the whole enumeration because the yields
        /// happen inside its using block.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (SqlConnection conn = GetOpenConnection())
            {
                // The same wrapped company list feeds the @POCo_List parameter of all three
                // queries.
                var companies = companyConfigSquashed.Companies.Select(a => new DbConnectionExtensions.InClauseValue { Value = a }).ToList();

                // Trailing whitespace is trimmed from these five POCO text columns; POCo, the join
                // key, is left as read.
                var pocoQuery = conn.QueryForJObjectWithCustomFields(
                    @"SELECT *
                        FROM POCO WITH (NOLOCK)
                        WHERE POCo IN (@POCo_List)
                        ORDER BY POCo",
                    new Dictionary<string, object>()
                    {
                        {"@POCo_List", companies },
                    },
                    propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>()
                    {
                        {"LastPO", JPropertyExtensions.TrimTrailingWhiteSpace},
                        {"LastRQ", JPropertyExtensions.TrimTrailingWhiteSpace},
                        {"QuoteReviewer", JPropertyExtensions.TrimTrailingWhiteSpace},
                        {"PurchaseReviewer", JPropertyExtensions.TrimTrailingWhiteSpace},
                        {"ThresholdReviewer", JPropertyExtensions.TrimTrailingWhiteSpace},
                    });

                var poco = pocoQuery;

                // Both child lists are attached in one JoinParentAndChildren call, and each is
                // matched on POCo alone. So a POCO row with POCo 5 collects every POCOJCCT and
                // POCOSMCT row whose POCo is 5. POCo is removed from each child because the parent
                // already carries it.
                var poco_pocojcct_pocosmct = JoinParentAndChildren(poco, new ChildForJoin
                {
                    ParentPropertyNameToCreate = "CloseJCExceptions",
                    Child = conn.QueryForJObjectWithCustomFields(
                        @"SELECT *
                                FROM POCOJCCT WITH (NOLOCK)
                                WHERE POCo IN (@POCo_List)
                                ORDER BY POCo, JCCo",
                        new Dictionary<string, object>()
                        {
                            {"@POCo_List", companies },
                        }),
                    Match = (p, c) => JToken.DeepEquals(p["POCo"], c["POCo"]),
                    ChildPropertiesToRemove = new List<string>()
                    {
                        "POCo",
                    }
                },
                new ChildForJoin
                {
                    ParentPropertyNameToCreate = "CloseSMExceptions",
                    Child = conn.QueryForJObjectWithCustomFields(
                        @"SELECT *
                                FROM POCOSMCT WITH (NOLOCK)
                                WHERE POCo IN (@POCo_List)
                                ORDER BY POCo, SMCo",
                        new Dictionary<string, object>()
                        {
                            {"@POCo_List", companies },
                        }),
                    Match = (p, c) => JToken.DeepEquals(p["POCo"], c["POCo"]),
                    ChildPropertiesToRemove = new List<string>()
                    {
                        "POCo",
                    }
                });

                // Each joined company document is yielded in turn.
                foreach (JObject myObject in poco_pocojcct_pocosmct)
                {
                    yield return myObject;
                }
            }
        }
    }
}
