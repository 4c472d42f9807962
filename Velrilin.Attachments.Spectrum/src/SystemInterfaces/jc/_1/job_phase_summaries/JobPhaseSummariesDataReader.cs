/*
 * Reads phase summary rows for one company, optionally narrowed by job, and yields only rows that
 * pass the phase code rule. The filter setting is captured once in the constructor.
 * GetSpectrumObjects fills the two SQL comment placeholders in QUERY_MAIN with either a join and a
 * condition or with nothing, then streams the results.
 */
using System;
using System.Collections.Generic;
using System.Data;
using GnetLogger;
using PriviNia.Core.Plugins;
using PriviNia.Core.Plugins.ServiceRunner;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1.job_phase_summaries
{
    public class JobPhaseSummariesDataReader: SpectrumDataReaderBase
    {
        private readonly JobPhaseSummaryConfig _jobPhaseSummariesConfig;
        /// <summary>
        /// Both placeholders are always replaced before the query runs, either with SQL text or
        /// with empty strings.
        /// </summary>
        private const string QUERY_MAIN = "SELECT ps.* FROM JC_PHASE_SUMMARY_MC ps WITH (NOLOCK) /*join*/ WHERE ps.Company_Code = @CompanyCode  /*and*/ ";
        public JobPhaseSummariesDataReader(SpectrumSystemConfig systemConfig, IServiceJobContext serviceJobContext, ILogger logger) : base(systemConfig, logger)
        {
            var config = serviceJobContext.ConfigurationProvider.ConfigurationAs<JcCacheWriterConfig>();
            _jobPhaseSummariesConfig = config.ApiConfig.JobPhaseSummaryConfig;
        }

        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            string query = String.Empty;

            // The active-job filter takes precedence. MinimumJobId is still passed as a parameter
            // but is not referenced by the query.
            if (_jobPhaseSummariesConfig.Filter_To_Active_Jobs)
            {
                query = QUERY_MAIN.Replace("/*join*/", " INNER JOIN  JC_JOB_MASTER_MC job WITH (NOLOCK) ON ps.Company_Code = job.Company_Code AND  ps.Job_Number = job.Job_Number ")
                          .Replace("/*and*/", " AND job.Status_Code = 'A' ");
            }
            else
            {
                // The join is added only when a minimum is set. For example, MinimumJobId 0 leaves
                // just the company filter, while MinimumJobId 500 joins JC_JOB_MASTER_MC and keeps
                // rows whose job id is above 500.
                query = QUERY_MAIN.Replace("/*join*/", systemConfigSpectrumCompanyConfig.MinimumJobId > 0 ? " INNER JOIN  JC_JOB_MASTER_MC job WITH (NOLOCK) ON ps.Company_Code = job.Company_Code AND  ps.Job_Number = job.Job_Number " : "")
                    .Replace("/*and*/", systemConfigSpectrumCompanyConfig.MinimumJobId > 0 ? " AND job.id > @MinimumJobId " : "");
            }
            
            

            IEnumerable<JObject> jobphaseMC = QueryToJObjectEnumerable(query, new
            {
                CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode,
                MinimumJobId = systemConfigSpectrumCompanyConfig.MinimumJobId
            },
                connection);

            // This is an iterator method, so the query and the filtering run only when the caller
            // enumerates the result.
            foreach (var jt in jobphaseMC)
            {
                if (BusinessRules.PhaseCodeIsNotEmpty(jt))
                {
                    yield return jt;
                }
            }
        }
    }
}
