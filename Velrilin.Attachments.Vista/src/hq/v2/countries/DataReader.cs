/*
 * Builds a nested country structure from three tables read over one connection. HQCountry rows are
 * the parents, HQST states are attached to each country as States, and HQRS rows are attached to
 * each state as ReciprocalStates. The state-level join is built first, and its result becomes the
 * child list of the country join. That ordering is what produces the two-level nesting. All
 * results are yielded lazily, so nothing is queried until enumeration starts.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.hq.v2.countries
{
    public class DataReader : DataReaderBase
    {
        public DataReader(
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            CacheWriterObjectConfig config
        ) : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var connection = GetOpenConnection())
            {
                // Countries are read here but are joined only at the end, once the nested state
                // list has been built.
                var data = connection.QueryForJObjectWithCustomFields(
                    @"
                            SELECT * 
                            FROM HQCountry WITH (NOLOCK) 
                            ORDER BY Country"
                );
                // The inner join pairs a reciprocal row with a state when Country matches and the
                // row's JobState equals the state's State. For example, a row with Country US and
                // JobState CA goes under state US/CA. Both key columns are listed for removal from
                // each reciprocal row.
                var data2 = new ChildForJoin()
                {
                    ParentPropertyNameToCreate = "States",
                    Child = JoinParentAndChildren(
                        connection.QueryForJObjectWithCustomFields(
                            @"
                                    SELECT * 
                                    FROM HQST WITH (NOLOCK) 
                                    ORDER BY Country, State"
                        ),
                        new ChildForJoin()
                        {
                            ParentPropertyNameToCreate = "ReciprocalStates",
                            Child = connection.QueryForJObjectWithCustomFields(
                                @"
                                        SELECT * 
                                        FROM HQRS WITH (NOLOCK) 
                                        ORDER BY Country, JobState"
                            ),
                            Match = (p, c) =>
                                p["Country"].DeepEquals(c["Country"])
                                && p["State"].DeepEquals(c["JobState"]),
                            ChildPropertiesToRemove = new List<string>
                            {
                                "Country",
                                "JobState",
                            }
                        }
                    ),
                    Match = (p, c) => p["Country"].DeepEquals(c["Country"]),
                    ChildPropertiesToRemove = new List<string>
                    {
                        "Country",
                    }
                };
                // The outer join matches states to countries on Country alone and removes Country
                // from each state, because the country parent already holds it.
                var o = JoinParentAndChildren(data, data2);


                foreach (var x in o)
                    yield return x;
            }
        }
    }
}
