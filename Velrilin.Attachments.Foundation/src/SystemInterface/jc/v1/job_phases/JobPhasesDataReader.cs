/*
 * Reads every job_phases row as JobPhase objects through the Foundation client and returns one
 * JObject per row, with no joins or filtering.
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

namespace Velrilin.Attachments.Foundation.SystemInterface.jc.v1.job_phases
{
    public class JobPhasesDataReader : FoundationDataReaderBase
    {
        /// <summary>
        /// No ORDER BY, so callers get rows in server order.
        /// </summary>
        private const string QUERY = "SELECT * FROM [job_phases] WITH (NOLOCK)";

        public JobPhasesDataReader(IFoundationClient sqlClient, ILogger logger) : base(sqlClient, logger)
        {
        }

        public override async Task<IEnumerable<JObject>> GetFoundationDataAsync(CancellationToken cancellationToken)
        {
            var data = await SQLClient.GetDataWithTrimmedStringsAsync<JobPhase>(QUERY);
            // Lazy projection: each enumeration rebuilds the JObjects from the fetched list.
            return data.Select(o => JObject.FromObject(o));
        }
    }
}
