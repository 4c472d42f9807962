/*
 * Reads every compliance group from HQCG and every compliance code from HQCX, then passes both
 * sets to JoinParentAndChildren, which is set up to put the codes under each group as
 * ComplianceCodes. A code is paired with a group when their CompGroup values are equal by
 * JToken.DeepEquals. CompGroup is listed for removal from each code, since the parent group
 * already carries it.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.hq.v2.compliance_groups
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
            // Both queries run on this one connection. Because the method is an iterator, nothing
            // runs until a caller starts enumerating.
            using (var connection = GetOpenConnection())
            {
                var data = JoinParentAndChildren(
                    connection.QueryForJObjectWithCustomFields(
                        @"
    SELECT * 
    FROM HQCG WITH (NOLOCK) 
    ORDER BY CompGroup"
                    ),
                    new ChildForJoin()
                    {
                        ParentPropertyNameToCreate = "ComplianceCodes",
                        Child = connection.QueryForJObjectWithCustomFields(
                            @"
    SELECT * 
    FROM HQCX WITH (NOLOCK) 
    ORDER BY CompGroup, CompCode"
                        ),
                        Match = (p, c) => p["CompGroup"].DeepEquals(c["CompGroup"]),
                        ChildPropertiesToRemove = new List<string>
                        {
                            "CompGroup",
                        }
                    }
                );


                // Yielding inside the using block keeps the connection open until enumeration
                // finishes or the enumerator is disposed.
                foreach (var x in data)
                    yield return x;
            }
        }
    }
}
