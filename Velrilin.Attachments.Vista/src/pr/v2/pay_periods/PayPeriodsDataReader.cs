/*
 * Reads pay periods company by company: for each value in Companies it opens a fresh connection,
 * reads PRPC rows as parents and PRPS, PRHD and PRAF rows as children, joins them on PRCo, PRGroup
 * and PREndDate, and yields the joined parents before moving to the next company. An optional
 * PREndDateFilter from DataReaderConfig limits every query to periods ending after that date. The
 * SQL text is returned by public static methods.
 */
using Dapper;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using static Velrilin.Attachments.Vista.ExtensionMethods.JPropertyExtensions;
using GnetLogger;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.pr.v2.pay_periods
{
    public class PayPeriodsDataReader : DataReaderBase
    {
        /// <summary>
        /// Held from construction and read only when enumeration runs, since GetViewpointObjects is
        /// an iterator.
        /// </summary>
        private readonly DataReaderConfig _config;

        public PayPeriodsDataReader(ViewpointSystemConfig systemConfig, ILogger logger, DataReaderConfig config)
            : base(systemConfig, logger)
        {
            _config = config;
        }
        
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            var config = _config;

            // Each company gets its own connection, disposed once that company's results have been
            // yielded, so only one connection is open at a time during enumeration.
            foreach (var prco in companyConfigSquashed.Companies)
            {
                using (var conn = GetOpenConnection())
                {
                    // prEndDateFilter stays null when PREndDateFilter is null, empty or not a date
                    // under the current culture; the SQL's @PREndDate is NULL branch then returns
                    // every row of the company.
                    string prEndDateFilter = null;
                    DateTime prEndDateFilterDateTime;

                    if (DateTime.TryParse(config.PREndDateFilter, out prEndDateFilterDateTime))
                    {
                        // Formatting as yyyy-MM-dd drops any time of day, and the queries compare
                        // with a strict greater-than, so a row whose PREndDate equals that date is
                        // left out.
                        prEndDateFilter = prEndDateFilterDateTime.ToString("yyyy-MM-dd");
                    }

                    // >> PRPC
                    IEnumerable<Newtonsoft.Json.Linq.JObject> results_prpc = conn.QueryForJObjectWithCustomFields(GetSqlString_PRPC_select_WherePRCoEqualAndPREndDateGreater(),
                        new Dictionary<string, object>
                        {
                            { "@PRCo", prco },
                            { "@PREndDate", prEndDateFilter }
                        });

                    // >> PRPS

                    // Build the ChildForJoin objects with the
                    // select statements to get the child objects for
                    // each type of linked child object.
                    var childForJoin_prps = new ChildForJoin()
                    {
                        ParentPropertyNameToCreate = "PaySequences",
                        Child = conn.QueryForJObjectWithCustomFields(GetSqlString_PRPS_select_WherePRCoEqualAndPREndDateGreater(),
                            new Dictionary<string, object>
                            {
                                { "@PRCo", prco },
                                { "@PREndDate", prEndDateFilter }
                            }),
                        Match = (parent, child) =>
                            parent["PRCo"].DeepEquals(child["PRCo"]) &&
                            parent["PRGroup"].DeepEquals(child["PRGroup"]) &&
                            parent["PREndDate"].DeepEquals(child["PREndDate"]),
                        ChildPropertiesToRemove = new List<string>(){ "PRCo", "PRGroup", "PREndDate" }
                    };

                    // >> PRHD
                    var childForJoin_prhd = new ChildForJoin()
                    {
                        ParentPropertyNameToCreate = "Holidays",
                        Child = conn.QueryForJObjectWithCustomFields(GetSqlString_PRHD_select_WherePRCoEqualAndPREndDateGreater(),
                            new Dictionary<string, object>
                            {
                                { "@PRCo", prco },
                                { "@PREndDate", prEndDateFilter }
                            }),
                        Match = (parent, child) =>
                            parent["PRCo"].DeepEquals(child["PRCo"]) &&
                            parent["PRGroup"].DeepEquals(child["PRGroup"]) &&
                            parent["PREndDate"].DeepEquals(child["PREndDate"]),
                        ChildPropertiesToRemove = new List<string>() { "PRCo", "PRGroup", "PREndDate" }
                    };

                    // >> PRAF
                    var childForJoin_praf = new ChildForJoin()
                    {
                        ParentPropertyNameToCreate = "Frequencies",
                        Child = conn.QueryForJObjectWithCustomFields(GetSqlString_PRAF_select_WherePRCoEqualAndPREndDateGreater(),
                            new Dictionary<string, object>
                            {
                                { "@PRCo", prco },
                                { "@PREndDate", prEndDateFilter }
                            }),
                        Match = (parent, child) =>
                            parent["PRCo"].DeepEquals(child["PRCo"]) &&
                            parent["PRGroup"].DeepEquals(child["PRGroup"]) &&
                            parent["PREndDate"].DeepEquals(child["PREndDate"]),
                        ChildPropertiesToRemove = new List<string>() { "PRCo", "PRGroup", "PREndDate" }
                    };

                    // Each child set is matched on all three keys and loses them afterwards,
                    // leaving children shaped like the nested classes of PayPeriodsCache.
                    var results_prpc_with_children = 
                        this.JoinParentAndChildren(
                            results_prpc, 
                            childForJoin_prps, 
                            childForJoin_prhd,
                            childForJoin_praf);


                    foreach (var result in results_prpc_with_children)
                    {
                        yield return result;
                    }
                }
            }
        }

        public static string GetSqlString_PRPC_select_WherePRCoEqualAndPREndDateGreater()
        {
            return @"
    SELECT * 
    FROM PRPC WITH (NOLOCK) 
    WHERE PRCo = @PRCo AND (@PREndDate is NULL OR PREndDate > @PREndDate) 
    ORDER BY [PRCo], [PRGroup], [PREndDate];";
        }

        /// <summary>
        /// Selects the PRPC rows matching PRCo, PRGroup and PREndDate exactly, the same three keys
        /// the children are joined on.
        /// </summary>
        public static string GetSqlString_PRPC_select_Where_PRCo_PRGroup_PREndDate_Equal()
        {
            return @"
    SELECT * 
    FROM PRPC WITH (NOLOCK) 
    WHERE PRCo = @PRCo AND PRGroup = @PRGroup AND PREndDate = @PREndDate 
    ORDER BY [PRCo], [PRGroup], [PREndDate];";
        }

        /// <summary>
        /// Joins PRPC so a pay sequence is returned only when a PRPC row with the same PRCo,
        /// PRGroup and PREndDate exists; the date filter is applied to the PRPS column. Ordering by
        /// PaySeq keeps sequences in order within each period.
        /// </summary>
        public static string GetSqlString_PRPS_select_WherePRCoEqualAndPREndDateGreater()
        {
            return @"
    SELECT ps.* 
    FROM
	    PRPS ps WITH (NOLOCK) 
        INNER JOIN PRPC pc WITH (NOLOCK) ON 
    	    ps.[PRCo] = pc.[PRCo] AND
            ps.[PRGroup] = pc.[PRGroup] AND
            ps.[PREndDate] = pc.[PREndDate]
    WHERE
	    ps.PRCo = @PRCo AND (@PREndDate is NULL OR ps.PREndDate > @PREndDate) 
    ORDER BY ps.[PRCo], ps.[PRGroup], ps.[PREndDate], ps.[PaySeq];";
        }

        /// <summary>
        /// Unlike PRPS, holidays are not joined to PRPC, so a PRHD row without a matching period is
        /// still read but satisfies no parent's Match.
        /// </summary>
        public static string GetSqlString_PRHD_select_WherePRCoEqualAndPREndDateGreater()
        {
            return @"
    SELECT * 
    FROM PRHD WITH (NOLOCK) 
    WHERE PRCo = @PRCo AND (@PREndDate is NULL OR PREndDate > @PREndDate) 
    ORDER BY [PRCo], [PRGroup], [PREndDate], [Holiday];";
        }

        /// <summary>
        /// Same filter as PRHD, ordered by Frequency within each period, with no join to PRPC.
        /// </summary>
        public static string GetSqlString_PRAF_select_WherePRCoEqualAndPREndDateGreater()
        {
            return @"
    SELECT * 
    FROM PRAF WITH (NOLOCK) 
    WHERE PRCo = @PRCo AND (@PREndDate is NULL OR PREndDate > @PREndDate) 
    ORDER BY [PRCo], [PRGroup], [PREndDate], [Frequency];";
        }
    }
}
