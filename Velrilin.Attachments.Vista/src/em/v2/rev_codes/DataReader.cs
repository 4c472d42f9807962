/*
 * Reads EMRV rows one company at a time and yields each as a JSON object, with no joining. The
 * iterator is lazy, so no query runs until enumeration starts. Each company gets a fresh
 * connection, which stays open until that company's rows have been yielded.
 */
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ExtensionMethods;
using System;
using System.Collections.Generic;
using Dapper;
using System.Data.SqlClient;
using Newtonsoft.Json.Linq;
using static Velrilin.Attachments.Vista.ExtensionMethods.JPropertyExtensions;
using static Velrilin.Attachments.Vista.DbConnectionExtensions;
using Velrilin.Attachments.Vista.ConfigModels;
using GnetLogger;
using PriviNia.Core.SystemInterface;

namespace Velrilin.Attachments.Vista.em.v2.rev_codes
{
    public class DataReader : DataReaderBase
    {
        public const string Pointer = Constants.rev_codes.ObjectCacheEndpoint;

        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger)
        {
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            foreach (var co in companyConfigSquashed.Companies)
            {
                // Because the yield sits inside this using, the connection is disposed after the
                // last row for the company, or earlier if the caller disposes the enumerator. An
                // empty company list opens nothing.
                using (var conn = GetOpenConnection())
                {

                    // The query is filtered to one company through @Co. RevCode has its trailing
                    // spaces trimmed before the rows are yielded.
                    var parentTable = conn.QueryForJObjectWithCustomFields(@"SELECT *
                                FROM EMRV WITH (NOLOCK)
                                WHERE EMCo = @Co
                                ORDER BY EMCo, RevCode", new
                    {
                        Co = co
                    },
                        propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>()
                        {
                            { "RevCode", JPropertyExtensions.TrimTrailingWhiteSpace }
                        });

                    foreach (var j in parentTable)
                    {
                        yield return j;
                    }

                }
            }
        }
    }
}
