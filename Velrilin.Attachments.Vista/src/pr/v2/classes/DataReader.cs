/*
 * Reads payroll class records one company at a time, opening a fresh connection for each company.
 * For each company it first captures the highest KeyID of PRCC and of four child views. It then
 * queries PRCC and those children with KeyID capped at the captured values and passes them to
 * JoinParentAndChildren, with a Match predicate on PRCo, Craft and Class for each child. Results
 * are yielded company by company. Errors raised while building the queries are logged and
 * rethrown, and a missing PRCC maximum ends the whole loop.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using GnetLogger;
using GnetLogger.Models;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ExtensionMethods;

namespace Velrilin.Attachments.Vista.pr.v2.classes
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // Each company gets its own connection, which is disposed once its rows have been
            // yielded or when enumeration stops early.
            foreach (var company in companyConfigSquashed.Companies)
            {
                using (var conn = GetOpenConnection())
                {
                    // This is declared outside the try because C# forbids yield return inside a
                    // try block that has a catch clause. The rows are therefore enumerated after
                    // the try, and exceptions raised during that enumeration are not logged by the
                    // catch below.
                    IEnumerable<JObject> joined;

                    try
                    {
                        var prccMaxKeyId = conn.QueryMaxKeyIdFromView("PRCC", Logger);
                        // With no PRCC maximum, break leaves the company loop entirely rather than
                        // skipping just this company, so later companies are not read. The using
                        // block still disposes the connection.
                        if (!prccMaxKeyId.HasValue)
                        {
                            break;
                        }
                        // If a child maximum is null, it is turned into 0 in that child's query,
                        // so that child's filter becomes KeyID <= 0.
                        var prcpMaxKeyId = conn.QueryMaxKeyIdFromView("PRCP", Logger);
                        var prceMaxKeyId = conn.QueryMaxKeyIdFromView("PRCE", Logger);
                        var prcfMaxKeyId = conn.QueryMaxKeyIdFromView("PRCF", Logger);
                        var prcdMaxKeyId = conn.QueryMaxKeyIdFromView("PRCD", Logger);

                        // The KeyID cap means that with prccMaxKeyId = 500, only rows with KeyID
                        // up to 500 are read, matching the value captured before any data query
                        // ran. NOLOCK is a SQL Server hint that reads without taking shared locks
                        // and can return uncommitted rows. Five string defaults, CalcMethod "S"
                        // and four rates "0", are supplied through propertiesToAddIfNotSelected.
                        // Craft, Class and ApprenticeLevel are trimmed of trailing whitespace.
                        var items = conn.QueryForJObjectWithCustomFields(
                            $@"SELECT *
                                    FROM PRCC WITH (NOLOCK)
                                    WHERE PRCo = @Co
                                    AND KeyID <= {prccMaxKeyId}
                                    ORDER BY PRCo, Craft, Class"
                            , new Dictionary<string, object>
                            {
                                { "@Co", company },
                            }, propertiesToAddIfNotSelected: new List<JProperty>() {
                                new JProperty("CalcMethod", "S"),
                                new JProperty("OldBasicHourlyRate", "0"),
                                new JProperty("NewBasicHourlyRate", "0"),
                                new JProperty("OldFringeBenefitRate", "0"),
                                new JProperty("NewFringeBenefitRate", "0"),
                            }
                            , propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>()
                            {
                                {"Craft", JPropertyExtensions.TrimTrailingWhiteSpace},
                                {"Class", JPropertyExtensions.TrimTrailingWhiteSpace},
                                {"ApprenticeLevel", JPropertyExtensions.TrimTrailingWhiteSpace},
                            }
                                );

                        // Each child query also uses NOLOCK and its own KeyID cap, and right-trims
                        // Craft and Class with TrimRightIfString. Match compares with exact
                        // JToken.DeepEquals, so trimming both the parent and child keys keeps a
                        // padded value such as "LAB " on one side from failing to match "LAB" on
                        // the other. Children sort by PRCo, Craft and Class first, then by Shift,
                        // Shift and EarnCode, EarnCode and Factor, or DLCode and Factor.
                        joined = JoinParentAndChildren(items,
                            new ChildForJoin()
                            {
                                ParentPropertyNameToCreate = "PayRates",
                                Child = conn.QueryForJObjectWithCustomFields(
                                    $@"SELECT *
                                        FROM PRCP WITH (NOLOCK)
                                        WHERE PRCo = @Co
                                        AND KeyID <= {prcpMaxKeyId ?? 0}
                                        ORDER BY PRCo, Craft, Class, Shift", new Dictionary<string, object>
                                    {
                                        { "@Co", company },
                                    },
                                    propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>()
                                    {
                                        {"Craft", DbConnectionExtensions.TrimRightIfString},
                                        {"Class", DbConnectionExtensions.TrimRightIfString},
                                    }),
                                Match = (p, c) => JToken.DeepEquals(p["PRCo"], c["PRCo"])
                                    && JToken.DeepEquals(p["Craft"], c["Craft"])
                                    && JToken.DeepEquals(p["Class"], c["Class"]),
                                ChildPropertiesToRemove = new List<string>() { "PRCo", "Craft", "Class" }
                            },
                            new ChildForJoin()
                            {
                                ParentPropertyNameToCreate = "VariableEarnings",
                                Child = conn.QueryForJObjectWithCustomFields(
                                    $@"SELECT *
                                        FROM PRCE WITH (NOLOCK)
                                        WHERE PRCo = @Co
                                        AND KeyID <= {prceMaxKeyId ?? 0}
                                        ORDER BY PRCo, Craft, Class, Shift, EarnCode", new Dictionary<string, object>
                                    {
                                        { "@Co", company },
                                    },
                                    propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>()
                                    {
                                        {"Craft", DbConnectionExtensions.TrimRightIfString},
                                        {"Class", DbConnectionExtensions.TrimRightIfString},
                                    }),
                                Match = (p, c) => JToken.DeepEquals(p["PRCo"], c["PRCo"])
                                    && JToken.DeepEquals(p["Craft"], c["Craft"])
                                    && JToken.DeepEquals(p["Class"], c["Class"]),
                                ChildPropertiesToRemove = new List<string>() { "PRCo", "Craft", "Class" }
                            },
                    new ChildForJoin()
                    {
                        ParentPropertyNameToCreate = "AddonEarnings",
                        Child = conn.QueryForJObjectWithCustomFields(
                            $@"SELECT *
                                        FROM PRCF WITH (NOLOCK)
                                        WHERE PRCo = @Co
                                        AND KeyID <= {prcfMaxKeyId ?? 0}
                                        ORDER BY PRCo, Craft, Class, EarnCode, Factor", new Dictionary<string, object>
                            {
                                { "@Co", company },
                            },
                            propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>()
                            {
                                {"Craft", DbConnectionExtensions.TrimRightIfString},
                                {"Class", DbConnectionExtensions.TrimRightIfString},
                            }),
                        Match = (p, c) => JToken.DeepEquals(p["PRCo"], c["PRCo"])
                            && JToken.DeepEquals(p["Craft"], c["Craft"])
                            && JToken.DeepEquals(p["Class"], c["Class"]),
                        ChildPropertiesToRemove = new List<string>() { "PRCo", "Craft", "Class" }
                    },
                    new ChildForJoin()
                    {
                        ParentPropertyNameToCreate = "DednLiabs",
                        Child = conn.QueryForJObjectWithCustomFields(
                            $@"SELECT *
                                        FROM PRCD WITH (NOLOCK)
                                        WHERE PRCo = @Co
                                        AND KeyID <= {prcdMaxKeyId ?? 0}
                                        ORDER BY PRCo, Craft, Class, DLCode, Factor", new Dictionary<string, object>
                            {
                                { "@Co", company },
                            },
                            propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>()
                            {
                                {"Craft", DbConnectionExtensions.TrimRightIfString},
                                {"Class", DbConnectionExtensions.TrimRightIfString},
                            }),
                        Match = (p, c) => JToken.DeepEquals(p["PRCo"], c["PRCo"])
                            && JToken.DeepEquals(p["Craft"], c["Craft"])
                            && JToken.DeepEquals(p["Class"], c["Class"]),
                        ChildPropertiesToRemove = new List<string>() { "PRCo", "Craft", "Class" }
                    },
                    null
                    );
                    }
                    catch (Exception ex)
                    {
                        // The failure is logged before rethrowing, and throw without an operand
                        // keeps the original stack trace for callers.
                        Logger.Error(ex);
                        throw;
                    }

                    // All rows for this company are yielded before the next company's connection
                    // is opened.
                    foreach (var item in joined)
                    {
                        yield return item;
                    }
                }
            }
        }
    }
}
