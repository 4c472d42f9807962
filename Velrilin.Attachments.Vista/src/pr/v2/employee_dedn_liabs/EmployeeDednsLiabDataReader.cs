/*
 * Loads payroll employee deduction and liability rows from the PRED table as JSON objects that
 * include custom fields. One method returns every row for the configured companies, lazily and
 * ordered by company, code and employee. The other returns a single row picked by its KeyID. Each
 * call opens its own connection.
 */
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Collections.Generic;
using System.Data.Common;
using Dapper;
using System.Data;
using System.Linq;
using GnetLogger;
using Velrilin.Attachments.Vista.CacheWriter;

namespace Velrilin.Attachments.Vista.pr.v2.employee_dedn_liabs
{
    public class EmployeeDednsLiabDataReader: DataReaderBase
    {
        public EmployeeDednsLiabDataReader(ViewpointSystemConfig systemConfig, ILogger logger) : base(systemConfig, logger)
        {

        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using var conn = GetOpenConnection();
            // Each company is wrapped as an IN-clause value so the single @PRCo_List parameter
            // expands into one bound value per company.
            var companies = companyConfigSquashed.Companies.Select(company => new DbConnectionExtensions.InClauseValue()
            {
                Value = company,
            }).ToList();


            var data = conn.QueryForJObjectWithCustomFields(@"SELECT * FROM PRED WITH (NOLOCK)
                        WHERE PRCo in (@PRCo_List) 
                        order by PRCo, DLCode, Employee",
                timeout: 60,
                parameters: new Dictionary<string, object>()
                {
                    { "@PRCo_List", companies }
                });

            // Because this is an iterator, the connection opened above stays open until the caller
            // finishes or disposes the enumeration.
            foreach (var record in data)
            {
                yield return record;
            }
        }

        public JObject GetViewpointObject(long keyID)
        {
            using var conn = GetOpenConnection();

            var data = conn.QueryForJObjectWithCustomFields(@"SELECT * FROM PRED WITH (NOLOCK)
                        WHERE KeyID = @KeyID 
                        order by PRCo, DLCode, Employee",
                timeout: 60,
                parameters: new Dictionary<string, object>()
                {
                    { "@KeyID", keyID }
                });
            // Yields null when no row has this KeyID, which GetCacheChanges in the service treats
            // as not found.
            return data.FirstOrDefault();
        }
    }
}
