/*
 * Reads rows from HRRS, limited to the configured HR companies when any are listed, and streams
 * each row as a JObject for the vista/hr/2/resource_skills object. The constructor only passes the
 * system config and logger on to the base reader.
 */
using Autofac;
using GnetLogger;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.JsonUtilities;
using Velrilin.Attachments.Vista.ConfigModels;
using static Velrilin.Attachments.Vista.DbConnectionExtensions;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using CacheWriterCfg = Velrilin.Attachments.Vista.CacheWriter;

namespace Velrilin.Attachments.Vista.hr.v2.resource_skills
{
    public class DataReader : Velrilin.Attachments.Vista.CacheWriter.DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config)
            : base(systemConfig, logger)
        {

        }

        protected override IEnumerable<JObject> GetViewpointObjects(CacheWriterCfg.CompanyConfigSquashed companyConfigSquashed)
        {
            var hrCoList = companyConfigSquashed.Companies.Select(a => new InClauseValue { Value = a }).ToList();
            var sqlParams = new Dictionary<string, object>()
            {
                { "@HRCoList", hrCoList }
            };
            // With Companies [1, 5], the list holds two values and the IN clause filters on them.
            // With no companies, the unfiltered query runs and @HRCoList is still passed but not
            // referenced. NOLOCK reads without shared locks, so rows from uncommitted transactions
            // can show up.
            var query = companyConfigSquashed.Companies.Count() > 0 ? "SELECT * FROM HRRS WITH (NOLOCK) WHERE HRCo IN (@HRCoList);" : "SELECT * FROM HRRS WITH (NOLOCK);";

            // Because this is an iterator, the connection opens on the first MoveNext and stays
            // open until enumeration ends or the enumerator is disposed.
            using (SqlConnection con = GetOpenConnection())
            {
                foreach (var msg in con.QueryForJObjectWithCustomFields(query, sqlParams))
                {
                    yield return msg;
                }
            }
        }
    }
}
