/*
 * Answers a queued next-job request. It reads JCCo and JobLikeFilter from the action input, runs
 * the next-job-code query on a connection from the base class, and returns the match count and
 * next number under a "counter_like" result.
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
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Vista.jc.v2.jobs.next_job
{
    public class NextJobHandler : JobActionHandlerBase
    {
        public NextJobHandler(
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
            var jReq = JObject.Parse(actionInstance.InputJson);

            // A missing input object or JCCo defaults to 0. A value that cannot convert to an int
            // throws, and nothing in this method catches it.
            var jcco = jReq["input"]?["JCCo"]?.Value<Int32>() ?? 0;
            // Stays null when absent, and the query then answers with Found 0 and Next 1.
            string jobFilter = jReq["input"]?["JobLikeFilter"]?.Value<string>();

            using (var con = GetOpenConnection())
            {
                var queryResult = await JobDataAccess.GetNextJobCodeAsync(jcco, jobFilter, con);

                // A null result becomes a failed outcome that names both input keys.
                if (queryResult == null)
                {
                    return ActionFailed("No records for provided key found in Vista DB", "JCCo, JobLikeFilter", "Not Found");
                }

                return ActionSuccess(jcco, jobFilter, queryResult);
            }
        }

        private static QueuedActionHandlerOutcome ActionSuccess(
            int jcco,
            string jobFilter,
            JobDataAccess.GetNextJobCodeResult queryResult
        )
        {
            // Echoes the inputs beside the counts. next is a plain integer such as 43, not a
            // formatted job code, so fitting it into the pattern is left to the caller.
            var output = new
            {
                type = "counter_like",
                counter_like = new
                {
                    jcco,
                    joblikefilter = jobFilter,
                    found = queryResult.Found,
                    next = queryResult.Next
                }
            };

            return QueuedActionHandlerOutcome.Successful(output);
        }
    }
}
