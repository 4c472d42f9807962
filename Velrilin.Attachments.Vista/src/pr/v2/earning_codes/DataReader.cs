/*
 * Reads the PREC rows of each company in Companies with one query that puts all company values
 * into an IN list, and streams them back as JObjects ordered by PRCo then EarnCode. Each row's
 * GLAcct value is mapped to TrimTrailingWhiteSpace, and a list holding an IncludeInSTPGross
 * property set to N is supplied as the fourth argument.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ExtensionMethods;
using System;
using System.Collections.Generic;
using System.Linq;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using System.Collections;
using System.Data.SqlClient;
using Dapper;
using static Velrilin.Attachments.Vista.ExtensionMethods.JPropertyExtensions;

namespace Velrilin.Attachments.Vista.pr.v2.earning_codes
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
                    .Select(a => new DbConnectionExtensions.InClauseValue() { Value = a })
                    .ToList();

                var results = conn.QueryForJObjectWithCustomFields(@"
    SELECT * 
    FROM PREC WITH (NOLOCK) 
    WHERE PRCo in (@PRCo_List)
    ORDER BY PRCo, EarnCode", new Dictionary<string, object>()
{
    {"@PRCo_List", companyInClauseList }
},
null,
new List<JProperty>()
{
    new JProperty("IncludeInSTPGross", "N")
},
propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>()
{
    {"GLAcct", JPropertyExtensions.TrimTrailingWhiteSpace }
}
);

                // Yielding inside the using block keeps the connection open until the caller
                // finishes enumerating or disposes the enumerator; because this is an iterator, no
                // connection is opened before enumeration starts.
                foreach (var result in results)
                {
                    yield return result;
                }
            }
        }
    }
}
