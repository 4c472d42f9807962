/*
 * Reads the payroll company parameter rows (PRCO) of every company in the squashed company config
 * and streams each row as a JObject. The company numbers become one list parameter for the IN
 * clause. Eight Y/N flags are passed to the query helper with the default "N". Rows are yielded
 * from inside the using block, so the connection stays open while the caller enumerates.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

using Velrilin.Attachments.Vista.CacheWriter;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.ConfigModels;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.pr.v2.company_parameters
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config)
            : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            const string COMPANY_PARAMETERS_QUERY = @"
    SELECT * 
    FROM PRCO WITH (NOLOCK) 
    WHERE PRCo in (@PRCo_List)";

            using (var conn = GetOpenConnection())
            {
                // Each company number is wrapped in an InClauseValue, and the whole list is the
                // single value bound to @PRCo_List.
                var companyNumberList = companyConfigSquashed.Companies.Select(a => new DbConnectionExtensions.InClauseValue { Value = a }).ToList();

                // The flags in propertiesToAddIfNotSelected are passed with "N" as their value,
                // under the name of properties to add when the SELECT does not return them.
                var objects = conn.QueryForJObjectWithCustomFields(
                    COMPANY_PARAMETERS_QUERY,
                    new Dictionary<string, object>
                    {
                        { "@PRCo_List", companyNumberList }
                    },
                    propertiesToAddIfNotSelected: new List<JProperty> 
                    {
                        new JProperty("GenerateACAXmlOnSchemaErrorYN", "N"),
                        new JProperty("Attach1095CYN", "N"),
                        new JProperty("AttachW2YN", "N"),
                        new JProperty("AttachT4YN", "N"),
                        new JProperty("AttachPAYGSumYN", "N"),
                        new JProperty("UseSecureFilePathYN", "N"),
                        new JProperty("AuditLeave", "N"),
                        new JProperty("UpdateEmployeeFromAP", "N")                        
                    }
                );
                
                // Because this is an iterator, the using block closes the connection only when
                // enumeration ends or the enumerator is disposed, not when this method returns.
                foreach (var q in objects)
                {
                    yield return q;
                }
            }
        }
    }
}
