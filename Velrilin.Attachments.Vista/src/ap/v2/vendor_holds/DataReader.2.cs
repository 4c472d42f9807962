/*
 * Reads vendor holds from APVH and yields each row as a JObject. It runs one query per configured
 * company rather than a single IN-list query, and right-trims HoldCode when it is a string.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using GnetLogger;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using PriviNia.Core.SystemInterface;
using Dapper;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Vista.ap.v2.vendor_holds
{
    public class DataReader : Velrilin.Attachments.Vista.CacheWriter.DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger) { }

        /// <summary>
        /// APVH
        /// </summary>
        /// <param name="companyConfigSquashed"></param>
        /// <returns></returns>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (var conn = GetOpenConnection())
            {

#pragma warning disable CS1570 // XML comment has badly formed XML
                // An empty company list runs no query and yields nothing. Every query shares the
                // one connection opened above.
                foreach (var APCo in companyConfigSquashed.Companies)
                {
                    var sql = @"
                        SELECT *
                        FROM APVH WITH (NOLOCK)
                        WHERE APCo = @APCo
                        ORDER BY APCo, VendorGroup, Vendor, HoldCode
                        ";

                   
                    // HoldCode is the only column given a custom operation in this map.
                    var query = conn.QueryForJObjectWithCustomFields(sql, parameters: new Dictionary<string, object>()
                    {
                        ["@APCo"] = APCo
                        
                    },
                    customFields: new Dictionary<string, Func<JProperty, JProperty>>()
                    {
                        ["HoldCode"] = DbConnectionExtensions.TrimRightIfString
                    }
                    );

                    // Rows are streamed company by company in the order of the Companies sequence,
                    // and each company's rows are sorted by vendor group, vendor and hold code.
                    // The connection stays open until enumeration ends.
                    foreach (var obj in query)
                    {
                        yield return obj;
                    }
                }
#pragma warning restore CS1570 // XML comment has badly formed XML
            }
        }
    }
}
