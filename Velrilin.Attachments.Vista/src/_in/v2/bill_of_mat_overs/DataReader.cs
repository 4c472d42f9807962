/*
 * Reads bill of material rows from INBL and their component rows from INBO for each configured
 * company, and yields parent JSON objects with the matching component rows passed to the join
 * under Components. No query runs until a caller enumerates. Each company gets its own open
 * connection, which stays open while that company's results are yielded. Both queries sort on the
 * same key columns and apply the same trim operations to the key text columns, so the join's
 * four-column match compares values treated alike.
 */
using System;
using System.Collections.Generic;
using Dapper;
using Velrilin.Attachments.Vista.CacheWriter;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ExtensionMethods;
using System.Data.SqlClient;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista._in.v2.bill_of_mat_overs
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger)
        {
        }
        /// <summary>
        /// The two queries run once per company rather than once for all companies, so output
        /// follows Companies order and then the INBL sort order.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            //nested queries are in loops because it can get cumbersome passing the list of companies down many levels in parent child queries
            foreach (var company in companyConfigSquashed.Companies)
            {
                using (var conn = GetOpenConnection())
                {
                    var billOfMatParentResults = conn.QueryForJObjectWithCustomFields(@"SELECT *
                            FROM INBL (NOLOCK)
                            WHERE INCo = @Co
                            ORDER BY INCo, Loc, MatlGroup, FinMatl", 
                        new Dictionary<string, object>
                        {
                            { "@Co", company },
                        }, 
                        propertyOperations: new Dictionary<string, Func<JProperty,JProperty>>
                        {
                            { nameof(BillOfMat.Loc), JPropertyExtensions.TrimTrailingWhiteSpace },
                            { nameof(BillOfMat.FinMatl), JPropertyExtensions.TrimTrailingWhiteSpace },
                        });

                    // The child query is restricted to the same company, so the join only compares
                    // one company's parent and child sets.
                    var billOfMatChildResults = conn.QueryForJObjectWithCustomFields(@"SELECT *
                                    FROM INBO (NOLOCK)
                                    WHERE INCo = @Co
                                    ORDER BY INCo, Loc, MatlGroup, FinMatl, CompLoc, CompMatl", 
                        new Dictionary<string, object>
                        {
                            { "@Co", company },
                        }, 
                        propertyOperations: new Dictionary<string, Func<JProperty,JProperty>>
                        {
                            { nameof(BillOfMatOverrides.Loc), JPropertyExtensions.TrimTrailingWhiteSpace },
                            { nameof(BillOfMatOverrides.FinMatl), JPropertyExtensions.TrimTrailingWhiteSpace },
                            { nameof(BillOfMatOverrides.CompLoc), JPropertyExtensions.TrimTrailingWhiteSpace },
                            { nameof(BillOfMatOverrides.CompMatl), JPropertyExtensions.TrimTrailingWhiteSpace },
                        });

                    // A component is matched to a parent only when INCo, Loc, MatlGroup and
                    // FinMatl are all equal by JToken.DeepEquals. For example, a child with Loc
                    // MAIN and FinMatl A100 matches a parent with those values only if INCo and
                    // MatlGroup also agree. The four key columns are listed for removal from each
                    // child because the parent already carries them.
                    var results = JoinParentAndChildren(
                        billOfMatParentResults,
                        new ChildForJoin 
                        {
                            ParentPropertyNameToCreate = nameof(BillOfMat.Components),
                            Child = billOfMatChildResults,
                            Match = (p, c) => 
                                JToken.DeepEquals(p[nameof(BillOfMat.INCo)], c[nameof(BillOfMatOverrides.INCo)])
                                && JToken.DeepEquals(p[nameof(BillOfMat.Loc)], c[nameof(BillOfMatOverrides.Loc)])
                                && JToken.DeepEquals(p[nameof(BillOfMat.MatlGroup)], c[nameof(BillOfMatOverrides.MatlGroup)])
                                && JToken.DeepEquals(p[nameof(BillOfMat.FinMatl)], c[nameof(BillOfMatOverrides.FinMatl)]),
                            ChildPropertiesToRemove = new List<string>
                            {
                                nameof(BillOfMatOverrides.INCo),
                                nameof(BillOfMatOverrides.Loc),
                                nameof(BillOfMatOverrides.MatlGroup),
                                nameof(BillOfMatOverrides.FinMatl),
                            },
                        });

                    // Yielding inside the using keeps the connection open until the caller has
                    // taken every result for this company or disposes the enumerator.
                    foreach (var result in results)
                    {
                        yield return result;
                    }
                }
            }
        }
    }
}
