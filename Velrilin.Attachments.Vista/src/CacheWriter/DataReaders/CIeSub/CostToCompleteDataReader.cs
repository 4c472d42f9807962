/*
 * Streams cost-to-complete rows, as JSON tokens, for each job linked in the ciesub cache.
 * GetViewpointObjects first pulls the linked job list page by page from the app network through
 * GeteSubLinkedJobsFromCache. It then runs the SqlString query once per job, binding that job's
 * company and job number. The query totals original estimate, current estimate and actual cost per
 * company, job and cost type category, and reports change orders as current minus original. Rows
 * are yielded one at a time, so the database connection stays open until the caller finishes
 * enumerating.
 */
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using Autofac;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using PriviNia.Core;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Velrilin.Attachments.Vista.ActionProcessor.Model;
using PriviNia;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.CIeSub
{
    public class CostToCompleteDataReader : ViewpointDataReaderBase
    {
        public CostToCompleteDataReader(ViewpointSystemConfig systemConfig,
                                                IOrganizationContext organizationContext,
                                                ILogger logger,
                                                IHttpClientFactory httpClientFactory,
                                                ILifetimeScope autofac)
                                            : base(systemConfig, organizationContext, logger, httpClientFactory, autofac) { }

        protected override string DataObjectCacheEndpoint => "Viewpoint/ciesub/1/costtocomplete";

        /// <summary>
        /// These three keys match the GROUP BY of the query, so each row the reader yields is
        /// unique by this combination.
        /// </summary>
        protected override IEnumerable<string> UniqueProperties => new[] { "ProjectCompany", "ProjectCode", "CostName" };

        /// <summary>
        /// Being readonly and set in no constructor, this stays null, so GetViewpointObjects always
        /// gets the bare SqlString from GetSqlString.
        /// </summary>
        private readonly Models.CustomInterfaceeSub.CostToComplete _costToComplete;

        protected override bool AuditCheck()
        {//there is currently no audit functionality
            return false;
        }

        protected override CompanyConfigSquashed FindChangedRecordParametersViaAudit()
        {//there is currently no audit functionality
            throw new NotImplementedException();
        }

        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // As an iterator, the method opens the connection only when enumeration starts, and
            // disposes of it when enumeration ends or the enumerator is disposed.
            using (var conn = GetOpenConnection())
            {
                // Blocks on the asynchronous fetch while the connection is already open; a failed
                // first page gives an empty list and so no rows.
                var eSubLinkedJobs = GeteSubLinkedJobsFromCache().Result;

                foreach (var linkedjob in eSubLinkedJobs)
                {
                    // Each job's rows are read from the open reader as the caller pulls them, and
                    // the next job's query runs only after this one is drained; @Company takes the
                    // job's JcCo and @eSubSyncedJob its Job.
                    var data = conn.QueryUnbuffered<Models.CustomInterfaceeSub.CostToComplete>(GetSqlString(_costToComplete), new { Company = linkedjob.JcCo, eSubSyncedJob = linkedjob.Job });
                    foreach (var item in data)
                    {
                        yield return JObject.FromObject(item);
                    }
                }
            }
        }

        public async Task<List<eSubLinkedJob>> GeteSubLinkedJobsFromCache()
        {
            var eSubLinkedJobs = new List<eSubLinkedJob>();
            // The first page's URL is built from the organization's UrlPart; later pages come from
            // the next link each response carries.
            var response = await AppNetworkClient.GetAsync("appnetwork/subscribers/" + OrganizationContext.GetOrganization().UrlPart + "/Viewpoint/ciesub/1/data/esublinkedjobs/cache");
            if (response.IsSuccessStatusCode)
            {
                var result = await response.Content.ReadAsAsync<JObject>();
                eSubLinkedJobs.AddRange(result["data"].Select(data => data.ToObject<eSubLinkedJob>()));
                // Follows next links until a page has a null next, so three pages whose third has
                // next null cost three requests and keep all their jobs; a failed page stops the
                // walk but keeps the jobs already gathered.
                while (((JValue)result["next"]).Value != null)
                {
                    response = await AppNetworkClient.GetAsync((result["next"]).ToString());
                    if (response.IsSuccessStatusCode)
                    {
                        result = await response.Content.ReadAsAsync<JObject>();
                        eSubLinkedJobs.AddRange(result["data"].Select(data => data.ToObject<eSubLinkedJob>()));
                    }
                    else
                    {
                        break;
                    }
                }
            }
            // Returns an empty list when the first request fails.
            return eSubLinkedJobs;
        }

        public static string GetSqlString(Models.CustomInterfaceeSub.CostToComplete costToComplete = null)
        {
            if (costToComplete == null)
            {
                return SqlString;
            }
            // ProjectCompany goes in unquoted and the two string keys go in single quotes after
            // escaping, so a ProjectCode of AB'C becomes 'AB''C'.
            return string.Format(@"{0}
                    WHERE ProjectCompany = {1}
                    AND ProjectCode = '{2}'
                    AND CostName = '{3}';", SqlString, costToComplete.ProjectCompany, EscapeSqlLiteral(costToComplete.ProjectCode), EscapeSqlLiteral(costToComplete.CostName));
        }

        private static string EscapeSqlLiteral(object value)
        {
            // Doubling each single quote keeps the value inside the SQL string literal it is
            // placed in.
            return Convert.ToString(value)?.Replace("'", "''");
        }

        /// <summary>
        /// The CTE joins cost rows to jobs on company and job, and to cost types on cost type and
        /// phase group, then sums the three cost columns per company, job and category. The outer
        /// SELECT derives ChangeOrders: an original of 1000 and a current of 1250 give 250. NOLOCK
        /// reads do not wait on writers' locks and may see uncommitted rows.
        /// </summary>
        public static string SqlString => @"WITH CostToComplete AS (
                                                SELECT 
                                                    job.JCCo AS ProjectCompany,
                                                    job.Job AS ProjectCode,
                                                    ct.JBCostTypeCategory AS CostName,
                                                    SUM(OrigEstCost) OriginalContract,
                                                    SUM(CurrEstCost) CurrrentEstCost,
                                                    SUM(ActualCost) JobToDate
                                                FROM bJCJM job WITH (NOLOCK)
                                                INNER JOIN bJCCP proj WITH (NOLOCK) ON
                                                job.JCCo = proj.JCCo 
                                                AND job.Job = proj.Job
                                                INNER JOIN bJCCT ct WITH (NOLOCK) ON
                                                ct.CostType = proj.CostType 
                                                AND ct.PhaseGroup = proj.PhaseGroup
                                                WHERE job.JCCo = @Company AND job.Job = @eSubSyncedJob
                                                GROUP BY job.JCCo, job.Job, ct.JBCostTypeCategory)
                                                SELECT ProjectCompany ProjectCompany,
                                                       ProjectCode ProjectCode, 
                                                       CostName CostName, 
                                                       OriginalContract OriginalContract, 
                                                       CurrrentEstCost - OriginalContract AS ChangeOrders,
                                                       JobToDate JobToDate
                                                FROM CostToComplete ";
    }
    
}
