/*
 * Reads every job_costcodes row as JobCostCode objects through the Foundation client and returns
 * them as JObjects, one per row, with no joins or filtering.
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

namespace Velrilin.Attachments.Foundation.SystemInterface.jc.v1.job_cost_codes
{
    public class JobCostCodesDataReader : FoundationDataReaderBase
    {
        private const string QUERY = "SELECT * FROM [job_costcodes] WITH (NOLOCK)";

        public JobCostCodesDataReader(IFoundationClient sqlClient, ILogger logger) : base(sqlClient, logger)
        {
        }

        public override async Task<IEnumerable<JObject>> GetFoundationDataAsync(CancellationToken cancellationToken)
        {
            var data = await SQLClient.GetDataWithTrimmedStringsAsync<JobCostCode>(QUERY);
            // Lazy projection: each enumeration converts the rows again, giving new JObjects keyed
            // by JobCostCode's JsonProperty names.
            return data.Select(o => JObject.FromObject(o));
        }
    }
}
