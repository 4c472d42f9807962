/*
 * Reads the deduction and liability codes (PRDL) of the configured companies and nests each code's
 * basis rows (PRDB) under it. Both queries use the same company list and are ordered by PRCo and
 * DLCode first. The code rows get a default IncludeInSTPGross of "N" and a trimmed GLAcct.
 * JoinParentAndChildren then attaches the matching basis rows to each code. The joined objects are
 * yielded while the connection is still open.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

using GnetLogger;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ExtensionMethods;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.pr.v2.dedn_liab_codes
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config)
            : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            const string DEDUCTION_LIABILITY_CODE_QUERY = @"
    SELECT * 
    FROM PRDL WITH (NOLOCK) 
    WHERE PRCo in (@PRCo_List) 
    ORDER by PRCo, DLCode";

            // Basis rows are ordered further by EDLType and EDLCode, so within one code its
            // children keep that order.
            const string BASIS_CODE_QUERY = @"
    SELECT * 
    FROM PRDB WITH (NOLOCK) 
    WHERE PRCo in (@PRCo_List) 
    ORDER by PRCo, DLCode, EDLType, EDLCode";

            using (var conn = GetOpenConnection())
            {
                // The same list is bound to @PRCo_List in both queries, so parents and children
                // cover the same companies.
                var companyNumberList = companyConfigSquashed.Companies.Select(a => new DbConnectionExtensions.InClauseValue { Value = a }).ToList();

                // TrimTrailingWhiteSpace is applied to the GLAcct property, and IncludeInSTPGross
                // is passed with "N" as a property to add when the SELECT does not return it.
                var dlCodes = conn
                    .QueryForJObjectWithCustomFields(
                        DEDUCTION_LIABILITY_CODE_QUERY,
                        new Dictionary<string, object>
                        {
                            { "@PRCo_List", companyNumberList }
                        },
                        propertiesToAddIfNotSelected: new List<JProperty>
                        {
                            new JProperty("IncludeInSTPGross", "N")
                        },
                        propertyOperations: new Dictionary<string, Func<JProperty, JProperty>> {
                            { "GLAcct", JPropertyExtensions.TrimTrailingWhiteSpace }
                        }
                );

                // Match uses JToken.DeepEquals, which compares token type and value, so a PRDL row
                // with PRCo 1 and DLCode 5 takes PRDB rows with PRCo 1 and DLCode 5. Those rows go
                // into a new "BasisCodes" property, and PRCo and DLCode are removed from each
                // child because the parent already holds them.
                var joinedObjects = JoinParentAndChildren(
                    dlCodes,
                    new ChildForJoin
                    {
                        ParentPropertyNameToCreate = "BasisCodes",
                        Child = conn.QueryForJObjectWithCustomFields(BASIS_CODE_QUERY, new Dictionary<string, object> { { "@PRCo_List", companyNumberList } }),
                        Match = (p, c) =>
                               JToken.DeepEquals(p["PRCo"], c["PRCo"])
                            && JToken.DeepEquals(p["DLCode"], c["DLCode"]),
                        ChildPropertiesToRemove = new List<string> { "PRCo", "DLCode" }
                    }
                );
                
                // Yielding inside the using block keeps the connection open until the caller stops
                // enumerating.
                foreach (var dLCode in joinedObjects)
                {
                    yield return dLCode;
                }
            }
        }
    }
}
