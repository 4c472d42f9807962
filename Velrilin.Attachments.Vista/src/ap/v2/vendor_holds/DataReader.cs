/*
 * Reads vendor hold rows from APVH for each configured company and yields each row as a JObject,
 * for the vista/ap/2/vendor_holds reader registered in CacheWriter.
 */
using System;
using System.Collections.Generic;
using Dapper;
using Velrilin.Attachments.Vista.CacheWriter;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using System.Data.SqlClient;

namespace Velrilin.Attachments.Vista.ap.v2.vendor_holds
{
    public class DataReader : DataReaderBase
    {
        public  DataReader(ConfigModels.ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger)
        {
        }

        /// <summary>
        /// Lazy iterator: the connection opens on the first MoveNext, serves every company's query,
        /// and is disposed when enumeration ends or the enumerator is disposed. An empty company
        /// list yields no rows.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using var sqlCon = GetOpenConnection();
            foreach (var company in companyConfigSquashed.Companies)
            {
                // Within each company, rows come back ordered by APCo, VendorGroup, Vendor and
                // HoldCode. The company is bound as a parameter rather than written into the SQL.
                var query = @"
                        SELECT *
                        FROM APVH WITH (NOLOCK)
                        WHERE APCo = @APCo
                        ORDER BY APCo, VendorGroup, Vendor, HoldCode
                        ";

                // HoldCode is passed through DbConnectionExtensions.TrimRightIfString before
                // output; no other column is altered here.
                var viewpointObjects = sqlCon.QueryForJObjectWithCustomFields(query, new Dictionary<string, object>
                {
                    {"@APCo", company},
                }, propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>()
                {
                    ["HoldCode"] = p => DbConnectionExtensions.TrimRightIfString(p)
                });

                foreach (var viewpointObject in viewpointObjects)
                    yield return viewpointObject;
                
            }
        }
    }
}
