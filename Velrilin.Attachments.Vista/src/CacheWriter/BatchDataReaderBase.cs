/*
 * Reads batch control rows from HQBC as JObjects, one company at a time, limited to the source
 * values given to the constructor. GetViewpointObjects builds the source filter and its parameters
 * once. It then opens a new connection for each company and yields that company's rows lazily.
 * GetViewpointObjectAsync fetches a single row by KeyID, runs synchronously and wraps the result
 * in a completed task.
 */
using GnetLogger;
using Velrilin.Attachments.Vista.ConfigModels;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Dapper;

namespace Velrilin.Attachments.Vista.CacheWriter
{
    public abstract class BatchDataReaderBase : DataReaderBase, IBatchDataReader
    {
        protected string[] _Sources { get; private set; }
        public BatchDataReaderBase(ViewpointSystemConfig systemConfig, ILogger logger, params string[] sources) : base(systemConfig, logger)
        {
            _Sources = sources;
        }

        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // Each source becomes a numbered parameter: for example ["AP","PR"] gives
            // @Source0="AP" and @Source1="PR".
            var sourceParameters = _Sources
                .Select((source, index) => new KeyValuePair<string, object>($"@Source{index}", source))
                .ToList();

            // A single source uses equality. Two or more use an IN list of parameter names. With
            // no sources the list holds a literal empty string, because an empty IN () would not
            // be valid SQL.
            string sourceQuery = _Sources.Count() == 1 ?
                " AND Source = @Source0" :
                $" AND Source in ({(sourceParameters.Count == 0 ? "''" : string.Join(",", sourceParameters.Select(p => p.Key)))}) ";

            foreach (var company in companyConfigSquashed.Companies)
            {
                // Because the rows are yielded inside this using block, the connection stays open
                // until the caller finishes or abandons enumeration of this company's rows.
                using (var conn = GetOpenConnection())
                {
                    // A new dictionary is built for each company because @Co changes while the
                    // source parameters repeat unchanged.
                    var parameters = new Dictionary<string, object> {{ "@Co", company }};
                    foreach (var sourceParameter in sourceParameters)
                    {
                        parameters.Add(sourceParameter.Key, sourceParameter.Value);
                    }

                    var results = conn.QueryForJObjectWithCustomFields($@"
                            SELECT * 
                            FROM HQBC WITH (NOLOCK) 
                            WHERE Co = @Co
                              {sourceQuery}
                            ORDER BY Co, BatchId",
                        parameters);

                    foreach (var result in results)
                    {
                        yield return result;
                    }
                }
            }
        }

        //IBatchDataReader
        public Task<JObject> GetViewpointObjectAsync(long keyID)
        {
            // Stays null when no row has the given KeyID, since FirstOrDefault then returns the
            // default.
            JObject result = null;

            using (var conn = GetOpenConnection())
            {
                result = conn.QueryForJObjectWithCustomFields(
                    "SELECT * FROM HQBC WITH (NOLOCK) WHERE KeyID = @KeyID",
                    new Dictionary<string, object> {{ "@KeyID", keyID }}).FirstOrDefault();
            }

            // The query has already run synchronously, so the result is returned as an already
            // completed task.
            return Task.FromResult(result);
        }
    }
}
