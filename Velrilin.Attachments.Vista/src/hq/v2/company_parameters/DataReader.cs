/*
 * Reads HQCO rows and HQCompanyProcess rows over one connection and yields the parent rows joined
 * with child rows that share the same HQCo value. Because the method is an iterator, the queries
 * run only once enumeration starts. The connection stays open until enumeration finishes or the
 * enumerator is disposed.
 */
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Collections.Generic;

namespace Velrilin.Attachments.Vista.hq.v2.company_parameters
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : 
        base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var dbConn = GetOpenConnection())
            {
                // Both queries use NOLOCK, so the rows read may include uncommitted changes.
                var hqCompanyParameters = dbConn.QueryForJObjectWithCustomFields
                (
                    @"
    SELECT * 
    FROM HQCO WITH (NOLOCK) 
    ORDER BY HQCo"
                );

                var joined = JoinParentAndChildren
                (
                    hqCompanyParameters,
                    new ChildForJoin
                    {
                        ParentPropertyNameToCreate = "Workflows",
                        Child = dbConn.QueryForJObjectWithCustomFields
                        (
                            @"
    SELECT * 
    FROM HQCompanyProcess WITH (NOLOCK) 
    ORDER BY HQCo, Mod, DocType"
                        ),
                        Match = (p, c) => JToken.DeepEquals(p["HQCo"], c["HQCo"]),
                        ChildPropertiesToRemove = new List<string>{ "HQCo" }
                    }
                );

                foreach (var x in joined)
                {
                    yield return x;
                }
            }
        }
    }
}
