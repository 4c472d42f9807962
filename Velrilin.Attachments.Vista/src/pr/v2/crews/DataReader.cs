/*
 * Reads payroll crews and their members for every company in the squashed config, nesting each
 * crew's member rows under a "Members" property and yielding the combined objects. Two queries
 * over the same company list load crews from PRCR and members from PRCW. A parent/child join then
 * matches rows on company and crew. The connection stays open for the whole enumeration.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;

namespace Velrilin.Attachments.Vista.pr.v2.crews
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(
            systemConfig, logger)
        {
        }


        protected override IEnumerable<JObject> GetViewpointObjects(
            CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {
                // Each company number becomes an InClauseValue, the form both queries take for the
                // @PRCo_List parameter.
                var companies = companyConfigSquashed.Companies.Select(a => new DbConnectionExtensions.InClauseValue { Value = a }).ToList();

                var crews = conn.QueryForJObjectWithCustomFields(
                    @"SELECT * FROM PRCR WITH (NOLOCK)
                        WHERE PRCo in (@PRCo_List) 
                        order by PRCo, Crew",
                    new Dictionary<string, object>() { { "@PRCo_List", companies } });


                // Members come from a second query with the same company filter and ordering,
                // rather than from a SQL join, so the nesting happens in memory.
                var crewEmployees = conn.QueryForJObjectWithCustomFields(
                    @"SELECT * FROM PRCW WITH (NOLOCK)
                        WHERE PRCo in (@PRCo_List) 
                        order by PRCo, Crew",
                    new Dictionary<string, object>() { { "@PRCo_List", companies } });

                // Match compares PRCo as an integer and Crew with trailing spaces trimmed, so "A1
                // " and "A1" pair up. PRCo and Crew are dropped from each nested member because
                // the parent crew already carries them.
                var join = new ChildForJoin()
                {
                    ParentPropertyNameToCreate = "Members",
                    Child = crewEmployees,
                    Match = ((l, r) =>
                        l["PRCo"]?.Value<int>() == r["PRCo"]?.Value<int>() &&
                        l["Crew"]?.Value<string>()?.TrimEnd() == r["Crew"]?.Value<string>()?.TrimEnd()),
                    ChildPropertiesToRemove = new List<string>()
                    {
                        "PRCo",
                        "Crew"
                    }
                };


                var joined = JoinParentAndChildren(crews, join);


                // Because the yield sits inside the using block, the connection is disposed only
                // when the caller finishes or disposes the enumeration.
                foreach (var j in joined)
                {
                    yield return j;
                }

            }
        }
    }
}
