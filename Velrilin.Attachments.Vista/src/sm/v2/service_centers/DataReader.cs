/*
 * Builds one JSON object per SM service center for each configured company, with its call types
 * and active divisions attached under the CallTypes and Divisions properties. For each company, a
 * new connection runs three queries filtered by SMCo. The service-center rows and two child
 * definitions are then passed to JoinParentAndChildren, and its results are yielded before the
 * next company is read.
 */
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Velrilin.Attachments.Vista.sm.v2.service_centers
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            foreach (int company in companyConfigSquashed.Companies)
            {
                // Each company gets its own connection. Because the results are yielded inside the
                // using, the connection stays open while the caller consumes this company's
                // service centers.
                using (var conn = GetOpenConnection())
                {
                    var serviceCenters = conn.QueryForJObjectWithCustomFields(@"SELECT * 
                          FROM SMServiceCenter WITH(NOLOCK) 
                          WHERE SMCo = @SMCo 
                          ORDER BY SMCo, ServiceCenter", new Dictionary<string, object> { { "@SMCo", company } }, timeout: 60);
                    var callTypesForSearch = conn.QueryForJObjectWithCustomFields(@"SELECT * FROM SMServiceCenterCallType WITH(NOLOCK) WHERE SMCo = @SMCo ORDER BY SMCo, ServiceCenter", new Dictionary<string, object> { { "@SMCo", company } }, timeout: 60);
                    // The query reads only divisions whose Active flag is 'Y', so inactive
                    // divisions never appear under Divisions.
                    var divisionsForSearch = conn.QueryForJObjectWithCustomFields(@"SELECT * FROM SMDivision WITH(NOLOCK) WHERE SMCo = @SMCo AND Active = 'Y' ORDER BY SMCo, ServiceCenter", new Dictionary<string, object> { { "@SMCo", company } }, timeout: 60);
                    // A child row belongs to a service center when both its SMCo and ServiceCenter
                    // tokens are deep-equal to the parent's. Those two keys are listed for removal
                    // from the child because, once matched, they only repeat the parent's values.
                    // Both child definitions use the same predicate.
                    var answer = JoinParentAndChildren(serviceCenters,
                        new ChildForJoin
                        {
                            ParentPropertyNameToCreate = "CallTypes",
                            Child = callTypesForSearch,
                            Match = (p, c) => JToken.DeepEquals(p["SMCo"], c["SMCo"]) && JToken.DeepEquals(p["ServiceCenter"], c["ServiceCenter"]),
                            ChildPropertiesToRemove = new List<string> { "SMCo", "ServiceCenter" }
                        },
                        new ChildForJoin
                        {
                            ParentPropertyNameToCreate = "Divisions",
                            Child = divisionsForSearch,
                            Match = (p, c) => JToken.DeepEquals(p["SMCo"], c["SMCo"]) && JToken.DeepEquals(p["ServiceCenter"], c["ServiceCenter"]),
                            ChildPropertiesToRemove = new List<string> { "SMCo", "ServiceCenter"  }
                        });
                    foreach (var item in answer)
                    {
                        yield return item;
                    }
                }
            }
        }
    }

}
