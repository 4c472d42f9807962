/*
 * Reads job master rows and attaches each job's user-defined fields to it as an array under
 * "__custom_objects". GetSpectrumObjects reads all jobs of a company, filtered by the job
 * configuration. GetSingleJob reads one job by its trimmed number and serves as a read-back after
 * a job is added or updated. GetSpectrumObjects depends on _jobConfig, which only the
 * three-argument constructor sets.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using PriviNia.Core.Plugins.ServiceRunner;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1.jobs
{
    public class JobsDataReader : SpectrumDataReaderBase
    {
        /// <summary>
        /// Null when the two-argument constructor is used.
        /// </summary>
        private readonly JobConfig _jobConfig;

        /// <summary>
        /// Ordered by company and job, the same order the child query uses for its rows.
        /// </summary>
        const string QUERY_MAIN =
            @"SELECT * FROM JC_JOB_MASTER_MC WITH (NOLOCK) WHERE Company_Code = @CompanyCode /*and*/ ORDER BY Company_Code, Job_Number";

        /// <summary>
        /// Each user field's value is picked by its setup prompt. A text prompt gives Alpha_Field,
        /// a date prompt gives Date_Field in ISO 8601 (style 127), an amount prompt gives
        /// Amount_Field as text, and the first non-empty prompt wins. Setups of entry type JOB are
        /// taken from company 'ALL' or from the same company. Because of the left join, a field
        /// with no setup still appears, with null Value and Prompt.
        /// </summary>
        const string QUERY_CHILD = @"select 
                           uf.Company_Code,  
                           uf.Job_Number,
                           uf.User_Def_Sequence,
                           case 
                             when Len(us.Prompt) > 0 then uf.Alpha_Field 
                             when Len(us.Date_Prompt) > 0 then CONVERT(VARCHAR, uf.Date_Field, 127) 
                             when Len(us.Amount_Prompt) > 0 then cast(uf.Amount_Field as varchar) 
                             else null 
                           end as [Value],
                           case 
                             when Len(us.Prompt) > 0 then us.Prompt 
                             when Len(us.Date_Prompt) > 0 then us.Date_Prompt
                         	when Len(us.Amount_Prompt) > 0 then us.Amount_Prompt 
                             else null 
                           end as Prompt,
                           us.Sequence,
                           us.Display_Mask
                         FROM JC_JOB_MASTER_MC job WITH (NOLOCK)
						 INNER JOIN JC_JOB_USER_FIELDS_DET_MC uf WITH (NOLOCK) ON job.Company_Code = uf.Company_Code AND job.Job_Number = uf.Job_Number
                        left outer join PA_USER_FIELDS_SETUP_U_MC us WITH (NOLOCK) on uf.User_Def_Sequence = us.User_Def_Sequence and Entry_type = 'JOB' and (us.Company_Code = 'ALL' or uf.Company_Code = us.Company_Code)
                        WHERE uf.Company_Code = @CompanyCode /*and*/
                         order by uf.Company_Code, uf.Job_Number, uf.User_Def_Sequence";

        /// <summary>
        /// Leaves _jobConfig unset, so instances built this way are suited to GetSingleJob only.
        /// </summary>
        public JobsDataReader(SpectrumSystemConfig systemConfig, GnetLogger.ILogger logger) : base(systemConfig, logger, null)
        {
        }

        /// <summary>
        /// Takes the job filtering options from the JcCacheWriterConfig of the running service job.
        /// </summary>
        public JobsDataReader(SpectrumSystemConfig systemConfig, IServiceJobContext serviceJobContext, GnetLogger.ILogger logger) : base(systemConfig, logger, null)
        {
            var cacheWriterConfig = serviceJobContext.ConfigurationProvider.ConfigurationAs<JcCacheWriterConfig>();
            _jobConfig = cacheWriterConfig.ApiConfig.JobConfig;
        }

        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            var queryMainWithFilters = "";
            // The active-only filter takes precedence, and MinimumJobId is then ignored. Otherwise
            // a MinimumJobId of 500 adds "AND id > @MinimumJobId", while 0 or less adds nothing.
            if (_jobConfig.Filter_To_Active_Jobs)
            {
                queryMainWithFilters = QUERY_MAIN.Replace("/*and*/", "AND Status_Code = 'A'");
            }
            else
            {
                queryMainWithFilters = QUERY_MAIN.Replace("/*and*/", (systemConfigSpectrumCompanyConfig.MinimumJobId > 0 ? "AND id > @MinimumJobId" : ""));
            }

            var queryChildWithFilter = "";
            // The child query gets the same condition against the joined job table, so it returns
            // custom fields only for jobs the main query selected.
            if (_jobConfig.Filter_To_Active_Jobs)
            {
                queryChildWithFilter = QUERY_CHILD.Replace("/*and*/", " AND job.Status_Code = 'A' ");
            }
            else
            {
                queryChildWithFilter = QUERY_CHILD.Replace("/*and*/", (systemConfigSpectrumCompanyConfig.MinimumJobId > 0 ? " AND job.id > @MinimumJobId " : ""));
            }

            // Both parameters are always supplied, whether or not the chosen filter uses
            // @MinimumJobId.
            var jobs = QueryToJObjectEnumerable(queryMainWithFilters, new { CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode, MinimumJobId = systemConfigSpectrumCompanyConfig.MinimumJobId }, connection);

            // A child row belongs to a job when company code and job number are deep-equal, which
            // is an exact match. The two key columns are then removed from each attached child.
            var custom = new ChildForJoin
            {
                Child = QueryToJObjectEnumerable(queryChildWithFilter, new { CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode, MinimumJobId = systemConfigSpectrumCompanyConfig.MinimumJobId }, connection),
                ParentPropertyNameToCreate = "__custom_objects",
                ChildPropertiesToRemove = new[] { "Company_Code", "Job_Number" },
                Match = (p, c) => JToken.DeepEquals(p["Company_Code"], c["Company_Code"])
                                  && JToken.DeepEquals(p["Job_Number"], c["Job_Number"])
            };

            return JoinParentAndChildren(jobs,
                custom,
                null,
                null,
                null,
                null
            );
        }

        /// <summary>
        /// Returns the job with its custom fields, or null when no row matches. The job number is
        /// trimmed here, and the SQL compares it with LTRIM(RTRIM(...)) of the stored value, so
        /// padded job numbers still match.
        /// </summary>
        public JObject GetSingleJob(string companyCode, string jobNumber)
        {
            var spectrumConnection = GetSpectrumCompanyConfig(companyCode);
            using var connection = new System.Data.SqlClient.SqlConnection(spectrumConnection.ConnectionString);
            {
                // One parameter dictionary serves both the job query and the user field query.
                var sqlParams = new Dictionary<string, object>
                {
                    {"companyCode", companyCode},
                    {"jobNumber", jobNumber.Trim()}
                };

                var jobs = QueryToJObjectEnumerable(@"SELECT * FROM JC_JOB_MASTER_MC WITH (NOLOCK) WHERE Company_Code = @companyCode AND LTRIM(RTRIM(Job_Number)) = @jobNumber ORDER BY Company_Code, Job_Number",
                    sqlParams, connection);

                // Job numbers are trimmed on both sides before matching, so padding in either
                // result set does not prevent the join.
                var custom = new ChildForJoin
                {
                    Child = QueryToJObjectEnumerable(@"SELECT 
                           uf.Company_Code,  
                           uf.Job_Number,
                           uf.User_Def_Sequence,
                           CASE 
                             WHEN Len(us.Prompt) > 0 THEN uf.Alpha_Field 
                             WHEN Len(us.Date_Prompt) > 0 THEN CONVERT(VARCHAR, uf.Date_Field, 127) 
                             WHEN Len(us.Amount_Prompt) > 0 THEN cast(uf.Amount_Field AS varchar) 
                             ELSE NULL
                           END AS [Value],
                           CASE 
                             WHEN Len(us.Prompt) > 0 THEN us.Prompt 
                             WHEN Len(us.Date_Prompt) > 0 THEN us.Date_Prompt
                         	 WHEN Len(us.Amount_Prompt) > 0 THEN us.Amount_Prompt 
                             ELSE NULL
                           END AS Prompt,
                           us.Sequence,
                           us.Display_Mask
                         FROM JC_JOB_MASTER_MC job WITH (NOLOCK)
						 INNER JOIN JC_JOB_USER_FIELDS_DET_MC uf WITH (NOLOCK) ON job.Company_Code = uf.Company_Code AND job.Job_Number = uf.Job_Number
                         LEFT OUTER JOIN PA_USER_FIELDS_SETUP_U_MC us WITH (NOLOCK) ON uf.User_Def_Sequence = us.User_Def_Sequence AND Entry_type = 'JOB' AND (us.Company_Code = 'ALL' OR uf.Company_Code = us.Company_Code)
                        WHERE uf.Company_Code = @companyCode AND LTRIM(RTRIM(uf.Job_Number)) = @jobNumber
                         ORDER BY uf.Company_Code, uf.Job_Number, uf.User_Def_Sequence",
                        sqlParams, connection),
                    ParentPropertyNameToCreate = "__custom_objects",
                    ChildPropertiesToRemove = new[] { "Company_Code", "Job_Number" },
                    Match = (p, c) => JToken.DeepEquals(p["Company_Code"], c["Company_Code"])
                                      && JToken.DeepEquals(p["Job_Number"].ToString().Trim(), c["Job_Number"].ToString().Trim())
                };

                // At most one job is expected. FirstOrDefault yields null when the job query
                // returned nothing.
                return JoinParentAndChildren(jobs,
                    custom,
                    null,
                    null,
                    null,
                    null
                ).FirstOrDefault();
            }
        }
    }
}
