/*
 * Reads employee deduction/liability rows from the PRED table as JObjects, with custom fields,
 * over connections from DataReaderBase. GetViewpointObjects streams the rows for the configured
 * companies in PRCo, DLCode, Employee order. GetViewpointObject fetches one row by KeyID for the
 * cache updates built in EmployeeDednsLiabService.
 */
using System.Collections.Generic;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using Newtonsoft.Json.Linq;
using System.Data.SqlClient;
using System.Linq;

namespace Velrilin.Attachments.Vista.pr.v2.employee_dedn_liabs
{
    public class EmployeeDednsLiabDataReader : DataReaderBase
    {
        public EmployeeDednsLiabDataReader(
            ViewpointSystemConfig systemConfig,
            ILogger logger) : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // The method yields inside the using block, so the connection stays open until the
            // caller finishes or disposes the enumeration.
            using (SqlConnection conn = GetOpenConnection())
            {
                // Each company number is wrapped in an InClauseValue so the whole list binds to
                // the single @PRCo_List parameter.
                var companyList = companyConfigSquashed.Companies.Select((a) => { return new DbConnectionExtensions.InClauseValue { Value = a }; }).ToList();
                foreach (var entity in conn.QueryForJObjectWithCustomFields(@"SELECT * FROM PRED WITH (NOLOCK)
                        WHERE PRCo in (@PRCo_List) 
                        order by PRCo, DLCode, Employee", new Dictionary<string, object> { { "@PRCo_List", companyList } }))
                {
                    yield return entity;
                }
            }
        }

        public JObject GetViewpointObject(long keyID)
        {
            using (SqlConnection conn = GetOpenConnection())
            {
                // Uses its own connection rather than any caller's transaction, and returns null
                // when no row has the KeyID.
                return conn.QueryForJObjectWithCustomFields(@"SELECT * FROM PRED WITH (NOLOCK)
                        WHERE KeyID = @KeyID 
                        order by PRCo, DLCode, Employee", new Dictionary<string, object> { { "@KeyID", keyID } }).FirstOrDefault();
            }
        }

    }
}
