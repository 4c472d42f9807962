/*
 * Streams the INLG rows of the configured companies as JSON objects for the
 * vista/in/2/location_groups pointer, ordered by INCo and then LocGroup. It overrides the
 * DataReaderBase hook that yields rows and uses the base class's connection helper.
 */
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using static Velrilin.Attachments.Vista.DbConnectionExtensions;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista._in.v2.location_groups
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger)
        {
        }

        /// <summary>
        /// This is an iterator, so no query runs until the caller starts enumerating. The
        /// connection stays open until enumeration ends or the enumerator is disposed.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // Each company value is wrapped in InClauseValue, and the list is bound to @Companies
            // inside IN (...) in the query below.
            var companies = companyConfigSquashed.Companies.Select(a=>new InClauseValue{Value=a}).ToList();

            using (var conn = GetOpenConnection())
            {
                foreach (var jObject in conn.QueryForJObjectWithCustomFields(
                    @"SELECT *
                        FROM INLG WITH (NOLOCK) 
                        WHERE INCo IN (@Companies)
                        ORDER BY INCo, LocGroup",
                    new Dictionary<string, object> {{"@Companies", companies}}))
                {
                    // Rows are yielded one at a time in query order, so the caller can stop early
                    // without reading the rest.
                    yield return jObject;
                }
            }
        }
    }
}
