/*
 * Streams the SLAD add-on rows for every configured company as JSON objects, which the cache
 * writer base class consumes through GetViewpointObjects. A single query covers all companies at
 * once. Rows are ordered by company and add-on, and trailing spaces are trimmed from Phase.
 */
using System;
using System.Collections.Generic;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.ExtensionMethods;
using System.Data.SqlClient;
using System.Linq;


namespace Velrilin.Attachments.Vista.sl.v2.addons
{
    public class DataReader : DataReaderBase
    {
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config) : base(systemConfig, logger)
        {
           
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {               

            // Each company becomes an InClauseValue, so the whole list binds to the single
            // @SLCoList placeholder in the IN clause.
            var slcoList = companyConfigSquashed.Companies.Select(d => new DbConnectionExtensions.InClauseValue { Value = d }).ToList();

            // The iterator is lazy: the connection opens on first enumeration and stays open until
            // every row has been yielded or the enumerator is disposed.
            using (var conn = GetOpenConnection())
            {
                var viewpointObjects = conn
                    .QueryForJObjectWithCustomFields($@"SELECT *
                        FROM SLAD WITH (NOLOCK) 
                        WHERE SLCo IN (@SLCoList)
                        ORDER BY SLCo, Addon", 
                        new Dictionary<string, object> { 
                            {"@SLCoList", slcoList }
                        },
                        null,
                        null,
                        new Dictionary<string, Func<JProperty, JProperty>> {
                            {"Phase", JPropertyExtensions.TrimTrailingWhiteSpace }
                        })
                    ;

                foreach (var viewpointObject in viewpointObjects)
                {
                    yield return viewpointObject;
                }
            }
        }
    }
}
