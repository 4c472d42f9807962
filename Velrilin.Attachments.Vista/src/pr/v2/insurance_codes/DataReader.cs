/*
 * Reads PRIN rows for the configured companies as parents and PRID rows as children, then joins
 * them so each parent gets a DednLiabs property built from its matching children. Both queries run
 * on one connection and use one IN list of company values, and results are yielded lazily, so the
 * connection is held open while the caller enumerates.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Collections.Generic;
using System.Linq;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using System.Collections;
using System.Data.SqlClient;
using Dapper;
using static Velrilin.Attachments.Vista.ExtensionMethods.JPropertyExtensions;

namespace Velrilin.Attachments.Vista.pr.v2.insurance_codes
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config)
            : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                var companyInClauseList = 
                    companyConfigSquashed
                        .Companies
                        .Select(a => new DbConnectionExtensions.InClauseValue() { Value = a})
                        .ToList();

                // Parents are ordered by PRCo, State and InsCode, the same leading keys the child
                // query orders by.
                IEnumerable<JObject> parentObjects = conn.QueryForJObjectWithCustomFields(@"
    SELECT * 
    FROM PRIN WITH (NOLOCK) 
    WHERE PRCo in (@PRCo_List) 
    ORDER by PRCo, State, InsCode", new Dictionary<string, object>()
    {
        {"@PRCo_List", companyInClauseList }
    });


                var children = conn.QueryForJObjectWithCustomFields(@"
    SELECT * 
    FROM PRID WITH (NOLOCK) 
    WHERE PRCo in (@PRCo_List) 
    ORDER by PRCo, State, InsCode, DLCode", new Dictionary<string, object>()
    {
        {"@PRCo_List", companyInClauseList },
    });

                // A child belongs to a parent only when PRCo, State and InsCode are all equal;
                // matching on PRCo and InsCode alone would mix rows of the same code from
                // different states. Those three keys are removed from each child since the parent
                // already holds them.
                var childForJoin = new ChildForJoin()
                {
                    ParentPropertyNameToCreate = "DednLiabs",
                    Child = children,
                    Match = (parent, child) => 
                        parent["PRCo"].DeepEquals(child["PRCo"]) &&
                        parent["State"].DeepEquals(child["State"]) &&
                        parent["InsCode"].DeepEquals(child["InsCode"]),
                    ChildPropertiesToRemove = new List<string>() { "PRCo", "State", "InsCode" }
                };
                
                var joinedList = 
                    JoinParentAndChildren(parentObjects, childForJoin);

                foreach (var parentObject in joinedList)
                {
                    yield return parentObject;
                }
            }
        }
    }
}
