/*
 * Reads the PRSI state rows for the configured companies and nests each state's PRSD additional
 * deduction and liability rows under it. Both queries run on one connection and take the same
 * company list as their IN-clause parameter. JoinParentAndChildren then matches the children to
 * their parent state on PRCo and State.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using GnetLogger;

namespace Velrilin.Attachments.Vista.pr.v2.states
{
    public class DataReader: DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                var companiesList = companyConfigSquashed.Companies.Select(a => new DbConnectionExtensions.InClauseValue{Value = a}).ToList();

                var states = conn.QueryForJObjectWithCustomFields(@"
    SELECT * 
    FROM PRSI WITH (NOLOCK) 
    WHERE PRCo in (@PRCo_List) 
    ORDER by PRCo, State", new Dictionary<string, object>{
                {"@PRCo_List", companiesList }});

                // When the query results have no AlwaysCalcForResidentYN column, each child row
                // gets it with the value "N", so the output keeps the same shape either way.
                var additionalDedns = conn.QueryForJObjectWithCustomFields(@"
    SELECT * 
    FROM PRSD WITH (NOLOCK) 
    WHERE PRCo in (@PRCo_List) 
    ORDER by PRCo, State, DLCode", new Dictionary<string, object>{
                {"@PRCo_List", companiesList}
                }, propertiesToAddIfNotSelected: new List<JProperty>{ new JProperty("AlwaysCalcForResidentYN", "N") }
                    );

                // Children go into an AdditionalDednLiab property, and their PRCo and State are
                // removed because the parent already holds those values.
                var statesWithData = JoinParentAndChildren(states, new ChildForJoin
                {    
                    ParentPropertyNameToCreate = "AdditionalDednLiab",
                    Child = additionalDedns,
                    Match = (p,c) => JToken.DeepEquals(p["PRCo"], c["PRCo"]) && JToken.DeepEquals(p["State"], c["State"]),
                    ChildPropertiesToRemove = new List<string> {"PRCo", "State"}
                });
                // The connection stays open until the joined results have been fully enumerated.
                foreach(var j in statesWithData)
                    yield return j;
            }
        }
    }
}
