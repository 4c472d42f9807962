/*
 * Reads every job_budgets row through the shared Foundation client as JobCostClass objects and
 * returns one JObject per row. The lazy Select means each enumeration of the result calls
 * JObject.FromObject again and builds new objects, so edits made during one pass are lost on the
 * next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Foundation.Clients;
using Velrilin.Attachments.Foundation.SystemInterface.jc.v1._Models;
using GnetLogger;

namespace Velrilin.Attachments.Foundation.SystemInterface.jc.v1.job_cost_classes
{
    public class JobCostClassesDataReader : FoundationDataReaderBase
    {
        /// <summary>
        /// No ORDER BY, so row order is whatever the server returns.
        /// </summary>
        private const string QUERY = "SELECT * FROM [job_budgets] WITH (NOLOCK)";

        public JobCostClassesDataReader(IFoundationClient sqlClient, ILogger logger) : base(sqlClient, logger)
        {
        }

        public override async Task<IEnumerable<JObject>> GetFoundationDataAsync(CancellationToken cancellationToken)
        {
            var data = await SQLClient.GetDataWithTrimmedStringsAsync<JobCostClass>(QUERY);
            // Deferred projection into JObjects.
            return data.Select(o => JObject.FromObject(o));
        }
    }
}
