/*
 * Answers a queued job cost request. It reads JCCo and Job from the action input, loads every cost
 * row for that job, and returns them as a job_costs list.
 */
using Dapper;
using GnetLogger;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Velrilin.Core.InterfaceSystem;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.jc.v2.jobs._DataAccess;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.jc.v2.jobs.qry_job_cost
{
    public class JcJobsQueryJobCostsHandler : JobActionHandlerBase
    {
        public JcJobsQueryJobCostsHandler(
            ViewpointSystemConfig systemConfig,
            ILogger logger,
            IOrganizationContext organizationContext
        )
            : base(systemConfig, logger, organizationContext) { }

        public override async Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(
            ActionInstance actionInstance,
            CancellationToken cancellationToken
        )
        {
            // Any exception, whether from JSON parsing, converting JCCo or the query, becomes a
            // failed outcome carrying its message instead of escaping.
            try
            {
                var jReq = JObject.Parse(actionInstance.InputJson);

                var jcco = jReq["input"]?["JCCo"]?.Value<Int32>() ?? 0;
                // A missing Job stays null and matches no rows, which gives a successful outcome
                // with an empty list.
                string job = jReq["input"]?["Job"]?.Value<string>();

                using (var conn = GetOpenConnection())
                {
                    var result = await JobDataAccess.GetJobCosts(jcco, job, conn);
                    // The buffered rows are wrapped before the using block disposes the
                    // connection.
                    return ActionSucces(result);
                }
            }
            catch (Exception ex)
            {
                return ActionFailed(ex.Message, string.Empty, "Unexpected Error");
            }
        }

        /// <summary>
        /// Wraps the rows unchanged under a single job_costs property.
        /// </summary>
        static QueuedActionHandlerOutcome ActionSucces(IEnumerable<JobDataAccess.GetJobCostsResult> queryResult)
        {
            var output = new
            {
                job_costs = queryResult
            };

            return QueuedActionHandlerOutcome.Successful(output);
        }
    }
}
