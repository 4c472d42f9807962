using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.Plugins.ServiceRunner;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.Shared.refresh_cache;
using Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1.job_phases._Model;
using Velrilin.Core;
using Velrilin.Core.Client;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Velrilin.Attachments.Spectrum.Extensions;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1.job_phases
{
    public class JobPhasesDataReader : SpectrumDataReaderBase, IRefreshCacheDataReader
    {
        /// <summary>
        /// Supplies Filter_To_Active_Jobs to GetSpectrumObjects. It is assigned only by the
        /// constructor that receives a service job context, from the JcCacheWriterConfig API
        /// settings.
        /// </summary>
        private readonly JobPhaseConfig _jobPhaseConfig;
        private const string QUERY_MAIN = @"SELECT p.* 
            FROM 
                JC_PHASE_MASTER_MC p WITH (NOLOCK) 
                /*join*/
            WHERE 
                p.Company_Code = @CompanyCode
                /*and*/
            ORDER BY 
                p.Company_Code, p.Job_Number, p.Phase_Code, p.Cost_Type";

        /// <summary>
        /// Template for the user-defined field rows of phases. The value is chosen by whichever
        /// prompt is filled: alpha text first, then the date as ISO 8601 text (style 127), then the
        /// amount as text. A setup row applies when it belongs to the same company or to 'ALL'.
        /// With no matching setup row, Value and Prompt come back null.
        /// </summary>
        private const string QUERY_CHILD = @"select 
                    uf.Company_Code,
                    uf.Job_Number,
                    uf.Phase_Code,
                    uf.Cost_Type,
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
                FROM 
                    JC_PHASE_USER_DEF_FIELDS_MC uf WITH (NOLOCK) 
                    /*join*/
                    LEFT OUTER JOIN PA_USER_FIELDS_SETUP_U_MC us WITH (NOLOCK) ON 
                        uf.User_Def_Sequence = us.User_Def_Sequence AND 
                        Entry_type = 'PHASE' AND
                        (us.Company_Code = 'ALL' or uf.Company_Code = us.Company_Code)
                WHERE 
                    uf.Company_Code = @CompanyCode /*and*/
                ORDER BY 
                    uf.Company_Code, uf.Job_Number, uf.Phase_Code, uf.Cost_Type, uf.User_Def_Sequence";

        /// <summary>
        /// This field and the next two are read only by GetCacheRecordsAsync.
        /// </summary>
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly IAppNetworkExplorerClient _appNetworkExplorerClient;
        private readonly IOrganizationContext _organizationContext;

        /// <summary>
        /// Leaves _jobPhaseConfig unset; GetSingleJobPhase, GetObjects and GetCacheRecordsAsync do
        /// not read it.
        /// </summary>
        public JobPhasesDataReader(SpectrumSystemConfig systemConfig, ILogger logger, IHttpClientFactory httpClientFactory, IAppNetworkExplorerClient appNetworkExplorerClient, IOrganizationContext organizationContext) : base(systemConfig, logger)
        {
            _httpClientFactory = httpClientFactory;
            _appNetworkExplorerClient = appNetworkExplorerClient;
            _organizationContext = organizationContext;
        }

        /// <summary>
        /// Also reads the job phase settings from the running job's configuration as
        /// JcCacheWriterConfig.
        /// </summary>
        public JobPhasesDataReader(SpectrumSystemConfig systemConfig, ILogger logger , IHttpClientFactory httpClientFactory, IAppNetworkExplorerClient appNetworkExplorerClient, IOrganizationContext organizationContext, IServiceJobContext serviceJobContext) : base(systemConfig, logger)
        {
            _httpClientFactory = httpClientFactory;
            _appNetworkExplorerClient = appNetworkExplorerClient;
            _organizationContext = organizationContext;
            _jobPhaseConfig = serviceJobContext.ConfigurationProvider.ConfigurationAs<JcCacheWriterConfig>().ApiConfig.JobPhaseConfig;
        }

        /// <summary>
        /// Both queries get the same filter so that children line up with their parents. With
        /// Filter_To_Active_Jobs set, only jobs whose Status_Code is 'A' are kept. Otherwise, when
        /// MinimumJobId is above zero, only jobs whose id exceeds it are kept. Otherwise all jobs
        /// are kept. For example, MinimumJobId 0 with the flag off removes both placeholders and
        /// joins no job table.
        /// </summary>
        protected override IEnumerable<JToken> GetSpectrumObjects(SpectrumCompanyConfig systemConfigSpectrumCompanyConfig, IDbConnection connection)
        {
            var mainQuery = string.Empty;
            if (_jobPhaseConfig.Filter_To_Active_Jobs) {
                mainQuery = QUERY_MAIN.Replace("/*join*/", @" INNER JOIN  JC_JOB_MASTER_MC job WITH (NOLOCK) ON p.Company_Code = job.Company_Code AND  p.Job_Number = job.Job_Number ").Replace("/*and*/", @" AND job.Status_Code = 'A' ");
            } else {
                mainQuery = QUERY_MAIN.Replace("/*join*/", systemConfigSpectrumCompanyConfig.MinimumJobId > 0 ? @" INNER JOIN  JC_JOB_MASTER_MC job WITH (NOLOCK) ON p.Company_Code = job.Company_Code AND  p.Job_Number = job.Job_Number " : "").Replace("/*and*/", systemConfigSpectrumCompanyConfig.MinimumJobId > 0 ? @" AND job.id > @MinimumJobId " : "");
            }

            var childQuery = string.Empty;

            if (_jobPhaseConfig.Filter_To_Active_Jobs) {
                childQuery = QUERY_CHILD.Replace("/*join*/", @" INNER JOIN  JC_JOB_MASTER_MC job WITH (NOLOCK) ON uf.Company_Code = job.Company_Code AND  uf.Job_Number = job.Job_Number ").Replace("/*and*/", @" AND job.Status_Code = 'A' ");
            } else {
                childQuery = QUERY_CHILD.Replace("/*join*/", systemConfigSpectrumCompanyConfig.MinimumJobId > 0 ? @" INNER JOIN  JC_JOB_MASTER_MC job WITH (NOLOCK) ON uf.Company_Code = job.Company_Code AND  uf.Job_Number = job.Job_Number " : "").Replace("/*and*/", systemConfigSpectrumCompanyConfig.MinimumJobId > 0 ? @" AND job.id > @MinimumJobId " : "");
            }
            // MinimumJobId is passed even when the SQL holds no @MinimumJobId, so one parameter
            // object serves every variant.
            var mainResult = QueryToJObjectEnumerable(mainQuery,
                new
                {
                    CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode,
                    MinimumJobId = systemConfigSpectrumCompanyConfig.MinimumJobId
                }, connection);

            var childResult = QueryToJObjectEnumerable(childQuery,
                new
                {
                    CompanyCode = systemConfigSpectrumCompanyConfig.CompanyCode,
                    MinimumJobId = systemConfigSpectrumCompanyConfig.MinimumJobId
                }, connection);

            // Nests each phase's field rows under __custom_objects, matched by the private
            // JoinParentAndChildren below.
            var result = JoinParentAndChildren(mainResult, childResult);

            foreach (var phaseObject in result) {
                // Rows that fail BusinessRules.PhaseCodeIsNotEmpty are dropped here, after the
                // join.
                if (BusinessRules.PhaseCodeIsNotEmpty(phaseObject)) {
                    yield return phaseObject;
                }
            }
        }

        /// <summary>
        /// Reads back one phase by company, job, phase and cost type, comparing the last three with
        /// spaces trimmed on both sides. No job join is added, so phases of inactive jobs are found
        /// too. Returns null when nothing matches; SingleOrDefault throws if more than one phase
        /// matches.
        /// </summary>
        public JObject GetSingleJobPhase(string companyCode, string jobNumber, string phaseCode, string costType)
        {
            using (var connection = new SqlConnection(GetSpectrumCompanyConfig(companyCode).ConnectionString))
            {
                // The phase code is first normalised to the job's display mask, so a caller may
                // pass it without leading zeros.
                phaseCode = ApplyPhaseCodeMask(companyCode, jobNumber, phaseCode, connection);

                var mainResult = QueryToJObjectEnumerable(QUERY_MAIN.Replace("/*join*/", "").Replace("/*and*/", $" AND RTRIM(LTRIM(p.Job_Number)) = RTRIM(LTRIM(@jobNumber)) AND RTRIM(LTRIM(p.Phase_Code)) = RTRIM(LTRIM(@phaseCode)) AND RTRIM(LTRIM(p.Cost_Type)) = RTRIM(LTRIM(@costType)) "),
                    new
                    {
                        CompanyCode = companyCode,
                        JobNumber = jobNumber,
                        PhaseCode = phaseCode,
                        CostType = costType
                    },
                    connection);

                var childResult = QueryToJObjectEnumerable(QUERY_CHILD.Replace("/*join*/", "").Replace("/*and*/", $" AND RTRIM(LTRIM(uf.Job_Number)) = RTRIM(LTRIM(@jobNumber)) AND RTRIM(LTRIM(uf.Phase_Code)) = RTRIM(LTRIM(@phaseCode)) AND RTRIM(LTRIM(uf.Cost_Type)) = RTRIM(LTRIM(@costType)) "),
                    new
                    {
                        CompanyCode = companyCode,
                        JobNumber = jobNumber,
                        PhaseCode = phaseCode,
                        CostType = costType
                    },
                    connection);

                var result = JoinParentAndChildren(mainResult, childResult);

                return result.SingleOrDefault();
            }
        }

        /// <summary>
        /// Left-pads the phase code with zeros to the length of the job's Phase_Display_Code after
        /// dashes and outer spaces are removed. Example: a mask of '999-99' becomes '99999', length
        /// 5, so phase '12' becomes '00012'. A code already at or beyond that length only loses its
        /// outer spaces. Throws when the job has no mask or no job row is found, since
        /// ExecuteScalar then yields null.
        /// </summary>
        private string ApplyPhaseCodeMask(string companyCode, string jobNumber, string phaseCode, SqlConnection connection)
        {
            const string query = @"SELECT 
                    Phase_Display_Code 
                FROM 
                    JC_JOB_MASTER_MC with (NOLOCK) 
                WHERE 
                    company_code = @companyCode AND 
                    RTRIM(LTRIM(Job_Number)) = RTRIM(LTRIM(@jobNumber))";

            var mask = connection.ExecuteScalar<string>(query, new
            {
                companyCode,
                jobNumber
            });

            if (string.IsNullOrEmpty(mask))
                throw new Exception("Unable to retrieve phase mask for this job: " + jobNumber);

            mask = mask.Replace("-", string.Empty).Trim();

            return phaseCode.Trim().PadLeft(mask.Length, '0');
        }

        /// <summary>
        /// Pairs parent and child rows by exact JSON equality of the four key columns, untrimmed.
        /// The matches are stored under __custom_objects, with those four columns stripped from
        /// each child because the parent already carries them.
        /// </summary>
        private IEnumerable<JObject> JoinParentAndChildren(IEnumerable<JObject> mainResult, IEnumerable<JObject> childResult)
        {
            return JoinParentAndChildren(
                parent: mainResult, 
                child1: new ChildForJoin {
                    Child = childResult,
                    ParentPropertyNameToCreate = "__custom_objects",
                    ChildPropertiesToRemove = new[] { "Company_Code", "Job_Number", "Phase_Code", "Cost_Type" },
                    Match = (p, c) => 
                        JToken.DeepEquals(p["Company_Code"], c["Company_Code"]) &&
                        JToken.DeepEquals(p["Job_Number"], c["Job_Number"]) &&
                        JToken.DeepEquals(p["Phase_Code"], c["Phase_Code"]) &&
                        JToken.DeepEquals(p["Cost_Type"], c["Cost_Type"])
                });
        }

        /// <summary>
        /// Refresh read of every phase of one job, with no active-job or minimum-id filter. Input
        /// of any other type yields nothing. Being an iterator, it opens the connection only on
        /// first enumeration and disposes it when enumeration ends or the enumerator is disposed.
        /// </summary>
        public IEnumerable<JObject> GetObjects(IRefreshCacheInput input)
        {
            if (input is RefreshCacheJobPhasesInput input1)
            {
                using (var connection = GetOpenConnection(input.CompanyCode))
                {
                    var mainResult = QueryToJObjectEnumerable(QUERY_MAIN.Replace("/*join*/", "").Replace("/*and*/", $" AND RTRIM(LTRIM(p.Job_Number)) = RTRIM(LTRIM(@JobNumber)) "),
                        new
                        {
                            CompanyCode = input1.CompanyCode,
                            JobNumber = input1.JobNumber,
                        },
                        connection);

                    var childResult = QueryToJObjectEnumerable(QUERY_CHILD.Replace("/*join*/", "").Replace("/*and*/", $" AND RTRIM(LTRIM(uf.Job_Number)) = RTRIM(LTRIM(@JobNumber)) "),
                        new
                        {
                            CompanyCode = input1.CompanyCode,
                            JobNumber = input1.JobNumber,
                        },
                        connection);

                    var result = JoinParentAndChildren(mainResult, childResult);

                    foreach (var cost in result)
                    {
                        yield return cost;
                    }
                }
            }
        }

        /// <summary>
        /// Asks the AppNetwork explorer for the four key columns of cached job phase records whose
        /// Company_Code and Job_Number equal the input's, under the data object for
        /// spectrum/jc/1/job_phases. The HTTP client is created, and a missing factory throws,
        /// before the input type is checked. Input of any other type returns an empty sequence.
        /// </summary>
        public async Task<IEnumerable<IRefreshCacheKey>> GetCacheRecordsAsync<T>(T input) where T : IRefreshCacheInput
        {
            if (_httpClientFactory == null) { throw new ApplicationException("Can't create AppNetwork client"); }
            var httpClient = _httpClientFactory.CreateClient("AppNetwork");

            var result = new List<JobPhasesKey>();
            var explorerFilters = new List<ExplorerFilter>();

            if (input is RefreshCacheJobPhasesInput input1)
            {
                explorerFilters.Add(new ExplorerFilter
                {
                    PropertyName = "Company_Code",
                    Operator = "Equal",
                    Value = input1.CompanyCode
                });

                explorerFilters.Add(new ExplorerFilter
                {
                    PropertyName = "Job_Number",
                    Operator = "Equal",
                    Value = input1.JobNumber
                });

                result.AddRange(await _appNetworkExplorerClient.GetKeyValuesFromCacheRecords<JobPhasesKey>(
                    _organizationContext.GetOrganizationId(),
                    new[] { "Company_Code", "Job_Number", "Phase_Code", "Cost_Type" },
                    await httpClient.GetProjectDataObjectId("spectrum/jc/1/job_phases"),
                    explorerFilters));
                return result;
            }

            return Enumerable.Empty<JobPhasesKey>();
        }
    }
}
