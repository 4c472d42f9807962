/*
 * Reads job phases from JCJP and turns each one into a JObject, with its JCCH cost types and
 * JCJPRoles roles nested as arrays. Three routes lead in. The base class's GetViewpointObjects
 * walks every company and job. GetObjects serves a refresh-cache request for one company, or for
 * each default company when JCCo is -1. JobPhaseUtil calls GetJobPhaseForCompany directly with a
 * full key. All reads are lazy iterators, so connections open only when the caller enumerates.
 * GetKeyIdsOfCachedRecordsAsync asks the AppNetwork explorer for the KeyIDs already cached under
 * the same company and job filters, so they can be compared with the rows read here.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.jc.v2.job_phases.refresh_cache;
using Velrilin.Attachments.Vista.shared.refresh_cache;
using Velrilin.Core;
using Velrilin.Core.Client;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using PriviNia.Core.ApiClient;
using Velrilin.Attachments.Vista.ExtensionMethods;
using Microsoft.Extensions.Http;
using static Velrilin.Attachments.Vista.jc.v2.original_estimates.refresh_cache.RefreshCacheOriginalEstimatesInput;

namespace Velrilin.Attachments.Vista.jc.v2.job_phases
{
    /// <summary>
    /// The base reader and the refresh-cache interface both end up in GetJobPhaseForCompany, so a
    /// phase has the same shape whichever path loads it.
    /// </summary>
    public class DataReader : DataReaderBase, IRefreshCacheDataReader
    {
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly IAppNetworkExplorerClient _appNetworkExplorerClient;
        private readonly IOrganizationContext _organizationContext;

        /// <summary>
        /// JobPhaseUtil builds this reader with only the first three arguments. The three optional
        /// dependencies are needed only by GetKeyIdsOfCachedRecordsAsync.
        /// </summary>
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, CacheWriterObjectConfig config, IHttpClientFactory httpClientFactory = null, IAppNetworkExplorerClient appNetworkExplorerClient = null, IOrganizationContext organizationContext = null) : base(systemConfig, logger)
        {
            _httpClientFactory = httpClientFactory;
            _appNetworkExplorerClient = appNetworkExplorerClient;
            _organizationContext = organizationContext;
        }

        /// <summary>
        /// The walk goes company, then job, then phase, so the three phase queries run once for
        /// each job with a Job filter. The jobs connection stays open while each job's phase
        /// connection is opened, so two connections are held at the same time.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            foreach (var company in companyConfigSquashed.Companies)
            {
                var jobs = GetJobsFromCompany(company);
                foreach (var job in jobs)
                {
                    // A null job would reach GetJobPhaseForCompany as no job filter and return
                    // every phase of the company again, so it is skipped.
                    if (job == null)
                    {
                        continue;
                    }

                    foreach (var jobPhase in GetJobPhaseForCompany(company, job))
                    {
                        if (jobPhase != null)
                        {
                            yield return jobPhase;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// With buffered: true, Dapper reads all job numbers before the first yield. The connection
        /// is disposed only when enumeration finishes or the enumerator is disposed.
        /// </summary>
        public IEnumerable<string> GetJobsFromCompany(int company)
        {
            using (var conn = GetOpenConnection())
            {
                string query = "Select Job FROM JCJM WITH (NOLOCK) WHERE JCCo = @JCCo";
                var jobs = conn.Query<string>(
                    query, new { JCCo = company }, buffered: true);

                foreach (var job in jobs)
                {
                    yield return job;
                }
            }
        }

        /// <summary>
        /// Runs three queries on one connection: phases, their cost types and their roles, all
        /// limited by the same filter. It returns one object per phase with CostTypes and Roles
        /// arrays. jobPhaseKey takes precedence over job. With neither, every phase of the company
        /// is read.
        /// </summary>
        public IEnumerable<JObject> GetJobPhaseForCompany(int company, string job = null, JobPhaseKey jobPhaseKey = null)
        {
            // Each name is used twice: as the array property that a join creates, and, prefixed
            // with "Has", as the flag column that the phase query computes and the final loop
            // checks and removes.
            var rolesParentPropertyName = "Roles";
            var costTypesParentPropertyName = "CostTypes";

            using (var conn = GetOpenConnection())
            {
                // Each Has column is a bit that is 1 when at least one JCJPRoles or JCCH row
                // matches the phase's four key columns. It records what the children should be,
                // independent of the join done later in memory.
                var sqlJobPhase = $@"
                                    SELECT p.*, 
                                    (SELECT convert(bit, case when Count(*) > 0 then 1 else 0 end) FROM JCJPRoles WITH (NOLOCK) WHERE JCCo = p.JCCo AND Job = p.Job AND PhaseGroup = p.PhaseGroup AND Phase = p.Phase) as Has{rolesParentPropertyName},
                                    (SELECT convert(bit, case when Count(*) > 0 then 1 else 0 end) FROM JCCH WITH (NOLOCK) WHERE JCCo = p.JCCo AND Job = p.Job AND PhaseGroup = p.PhaseGroup AND Phase = p.Phase) as Has{costTypesParentPropertyName}
                                    FROM JCJP p WITH (NOLOCK)
                                    WHERE JCCo = @JCCo";
                // The child queries join back to JCJP through p, so the p.* filters appended below
                // limit them to the same phases as the parent query.
                var sqlJobPhaseRole = @"
                                    SELECT jr.* 
                                    FROM JCJP p WITH (NOLOCK)
                                    INNER JOIN JCJPRoles jr WITH (NOLOCK) 
                                    ON p.JCCo = jr.JCCo AND p.Job = jr.Job AND p.PhaseGroup = jr.PhaseGroup AND p.Phase = jr.Phase
                                    WHERE p.JCCo = @JCCo";
                string sqlJobPhaseCostType = @"
                                    SELECT jc.* 
                                    FROM JCJP p WITH (NOLOCK)
                                    INNER JOIN JCCH jc WITH (NOLOCK) 
                                    ON p.JCCo = jc.JCCo AND p.Job = jc.Job AND p.PhaseGroup = jc.PhaseGroup AND p.Phase = jc.Phase
                                    WHERE p.JCCo = @JCCo";

                // One parameter set is shared by all three queries, which is why each filter below
                // is appended to all three statements together.
                Dictionary<string, object> paramsJobPhase = new Dictionary<string, object>
                {

                    { "@JCCo", company },
                };

                // A full key narrows each query to that phase and its children only. The KeyID in
                // the key plays no part here.
                if (jobPhaseKey != null)
                {
                    sqlJobPhase += " AND Job = @Job AND PhaseGroup = @PhaseGroup AND Phase = @Phase";
                    sqlJobPhaseRole += " AND p.Job = @Job AND p.PhaseGroup = @PhaseGroup AND p.Phase = @Phase";
                    sqlJobPhaseCostType += " AND p.Job = @Job AND p.PhaseGroup = @PhaseGroup AND p.Phase = @Phase";
                    paramsJobPhase.Add("@Job", jobPhaseKey.Job);
                    paramsJobPhase.Add("@PhaseGroup", jobPhaseKey.PhaseGroup);
                    paramsJobPhase.Add("@Phase", jobPhaseKey.Phase);
                }
                else if(!string.IsNullOrWhiteSpace(job))
                {
                    sqlJobPhase += " AND Job = @Job";
                    sqlJobPhaseRole += " AND p.Job = @Job";
                    sqlJobPhaseCostType += " AND p.Job = @Job";
                    paramsJobPhase.Add("@Job", job);
                }

                // Parents are sorted by the four key columns. Children are sorted by the same
                // columns, then by CostType, or by Process and Role.
                sqlJobPhase += " ORDER BY JCCo, Job, PhaseGroup, Phase";
                sqlJobPhaseRole += " ORDER BY JCCo, Job, PhaseGroup, Phase, Process, Role";
                sqlJobPhaseCostType += " ORDER BY JCCo, Job, PhaseGroup, Phase, CostType";

                // Trailing spaces are trimmed from Job, Phase, Contract, Item and InsCode. Null
                // values pass through unchanged, because calling TrimEnd on null would throw.
                var jobPhases = conn.QueryForJObjectWithCustomFields(sqlJobPhase, paramsJobPhase, propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>
                {
                    {"Job", (property) => property.Value<string>() == null ? property : new JProperty(property.Name, property.Value<string>().TrimEnd()) },
                    {"Phase", (property) => property.Value<string>() == null ? property : new JProperty(property.Name, property.Value<string>().TrimEnd()) },
                    {"Contract", (property) => property.Value<string>() == null ? property : new JProperty(property.Name, property.Value<string>().TrimEnd()) },
                    {"Item", (property) => property.Value<string>() == null ? property : new JProperty(property.Name, property.Value<string>().TrimEnd()) },
                    {"InsCode", (property) => property.Value<string>() == null ? property : new JProperty(property.Name, property.Value<string>().TrimEnd()) },

                }, timeout: 60);

                // These columns are left out of each cost type entry through propertiesToExclude.
                // The roles query does not use this list.
                var removeFieldsIfNoJobPhase = new List<string>
                {
                    "LastProjDate",
                    "Plugged",
                    "OrigHours",
                    "OrigUnits",
                    "OrigCost",
                    "ProjNotes",
                    "SourceStatus",
                    "InterfaceDate",
                    "Notes",
                    "UniqueAttchID",
                };

                // Attaches child rows to the parent whose JCCo, Job, PhaseGroup and Phase
                // DeepEquals theirs. Job and Phase are trimmed on both the parent and the child
                // side, so matching does not depend on trailing padding. Trimming only one side
                // would leave padded values unequal, and the Has check below would then throw.
                // Despite its name, the result carries both the CostTypes and the Roles arrays.
                var withJobPhaseCostTypes = JoinParentAndChildren(jobPhases, new ChildForJoin()
                {
                    ParentPropertyNameToCreate = costTypesParentPropertyName,
                    Child = conn.QueryForJObjectWithCustomFields(sqlJobPhaseCostType, paramsJobPhase, propertiesToExclude: removeFieldsIfNoJobPhase, propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>
                    {
                        {"Job", (property) => property.Value<string>() == null ? property : new JProperty(property.Name, property.Value<string>().TrimEnd()) },
                        {"Phase", (property) => property.Value<string>() == null ? property : new JProperty(property.Name, property.Value<string>().TrimEnd()) },
                        {"UM", (property) => property.Value<string>() == null ? property : new JProperty(property.Name, property.Value<string>().TrimEnd()) },

                    }, timeout: 60),
                    Match = (p,c) =>            p["JCCo"].DeepEquals(c["JCCo"]) 
                                            &&  p["Job"].DeepEquals(c["Job"]) 
                                            &&  p["PhaseGroup"].DeepEquals(c["PhaseGroup"]) 
                                            &&  p["Phase"].DeepEquals(c["Phase"]),
                    ChildPropertiesToRemove = new List<string> { "JCCo", "Job", "PhaseGroup", "Phase" }
                }, new ChildForJoin()
                {
                    ParentPropertyNameToCreate = rolesParentPropertyName,
                    Child = conn.QueryForJObjectWithCustomFields(sqlJobPhaseRole, paramsJobPhase, propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>
                    {
                        {"Job", (property) => property.Value<string>() == null ? property : new JProperty(property.Name, property.Value<string>().TrimEnd()) },
                        {"Phase", (property) => property.Value<string>() == null ? property : new JProperty(property.Name, property.Value<string>().TrimEnd()) },
                        {"Role", (property) => property.Value<string>() == null ? property : new JProperty(property.Name, property.Value<string>().TrimEnd()) },

                    }, timeout: 60)
                    ,
                    Match = (p, c) => 
                                       p["JCCo"].DeepEquals(c["JCCo"]) 
                                       && p["Job"].DeepEquals(c["Job"]) 
                                       && p["PhaseGroup"].DeepEquals(c["PhaseGroup"]) 
                                       && p["Phase"].DeepEquals(c["Phase"]),
                    ChildPropertiesToRemove = new List<string> { "JCCo", "Job", "PhaseGroup", "Phase" }
                    
                });


                // The check runs as each phase is yielded, so phases already yielded reach the
                // caller before a later phase throws.
                foreach (var jobPhaseCt in withJobPhaseCostTypes)
                {
                    var costTypesPropName = "Has" + costTypesParentPropertyName;
                    var rolesPropName = "Has" + rolesParentPropertyName;

                    // If a phase is flagged as having cost types but its CostTypes array is empty,
                    // or the property is missing and treated as an empty JArray, the whole read
                    // stops with an exception instead of caching a phase without its children.
                    // Example: HasCostTypes is 1 and no JCCH row matched, so it throws "...missing
                    // expected child data. CostTypes".
                    if(((bool)jobPhaseCt[costTypesPropName]))
                    {
                        if(!JArray.FromObject(jobPhaseCt[costTypesParentPropertyName] ?? new JArray()).Children().Any())
                        {
                            throw new Exception("Result from data reader is missing expected child data. " + costTypesParentPropertyName);
                        }
                    }

                    // Roles get the same check as cost types, against the HasRoles flag.
                    if (((bool)jobPhaseCt[rolesPropName]))
                    {
                        if (!JArray.FromObject(jobPhaseCt[rolesParentPropertyName] ?? new JArray()).Children().Any())
                        {
                            throw new Exception("Result from data reader is missing expected child data. " + rolesParentPropertyName);
                        }
                    }

                    // The flags exist only for the checks above, so they are removed before the
                    // phase leaves the reader.
                    jobPhaseCt.Remove(costTypesPropName);
                    jobPhaseCt.Remove(rolesPropName);

                    yield return jobPhaseCt;
                }

            }
        }

        /// <summary>
        /// Because this is an iterator method, the company check and its BusinessException happen
        /// on the first enumeration, not on the call itself. Inputs other than
        /// RefreshCacheJobPhasesInput yield nothing.
        /// </summary>
        public IEnumerable<JObject> GetObjects(IRefreshCacheInput input)
        {
            var allowedCos = SystemConfig.CompanyGroupConfigs.DefaultCompanies;

            if (input is RefreshCacheJobPhasesInput inp)
            {
                // -1 selects every default company. Any other company must be one of them: for
                // example, JCCo 5 with default companies {1, 2} throws.
                if(inp.JCCo != -1 && !allowedCos.Contains(inp.JCCo))
                {
                    throw new BusinessException($"JCCo ({inp.JCCo}) must be in System Configuration 'Default Companies'.");
                }

                if(inp.JCCo == -1)
                {
                    foreach (var co in allowedCos)
                    {
                        // Each company runs its own three queries on its own connection. inp.Job
                        // is passed to every company unchanged.
                        var jobsFromCo = GetJobPhaseForCompany(co, inp.Job);
                        foreach(var job in jobsFromCo)
                        {
                            yield return job;
                        }
                    }
                }
                else
                {
                    var jobsFromCo = GetJobPhaseForCompany(inp.JCCo, inp.Job);
                    foreach (var job in jobsFromCo)
                    {
                        yield return job;
                    }
                }
                
            }

        }

        /// <summary>
        /// Collects the cache KeyIDs for one company (each default company for -1), and one job
        /// when Job is set, so they can be compared against fresh data. The constructor
        /// dependencies are optional, but this method needs them.
        /// </summary>
        public async Task<IEnumerable<int>> GetKeyIdsOfCachedRecordsAsync<T>(T input) where T : IRefreshCacheInput
        {
            if(_httpClientFactory == null)
            {
                throw new ApplicationException("Can't create AppNetwork client");
            }

            // The named "AppNetwork" client is used only to resolve the data object id of the job
            // phases path. The KeyIDs themselves come from the explorer client.
            var httpClient = _httpClientFactory.CreateClient("AppNetwork");

            var explorerFilters = new List<ExplorerFilter>();

            if (input is RefreshCacheJobPhasesInput jpInput)
            {
                // A JCCo of -1 stands for every default company, so each one is queried in turn.
                var companies = jpInput.JCCo == -1 ? SystemConfig.CompanyGroupConfigs.DefaultCompanies.ToList() : new List<int> { jpInput.JCCo };
                // The id is fetched once, before the loop, and reused for every company's request.
                var dataObjectId = await httpClient.GetProjectDataObjectId("vista/jc/2/job_phases");
                var keyIds = new List<int>();

                foreach (var co in companies)
                {
                    // The filters are rebuilt for each company, so one company's JCCo filter is
                    // never sent with the next company's request.
                    explorerFilters = new List<ExplorerFilter>();
                    explorerFilters.Add(new ExplorerFilter
                    {
                        PropertyName = "JCCo",
                        Operator = "Equal",
                        Value = co
                    });

                    // A Job filter is added only when Job is neither null nor empty.
                    if (!String.IsNullOrEmpty(jpInput.Job))
                    {
                        explorerFilters.Add(new ExplorerFilter
                        {
                            PropertyName = "Job",
                            Operator = "Equal",
                            Value = jpInput.Job
                        });
                    }

                    // KeyIDs from all companies are appended to one list in company order. The
                    // organization id comes from the organization context on each request.
                    keyIds.AddRange(await _appNetworkExplorerClient.GetKeyIDsFromCacheRecords(_organizationContext.GetOrganizationId(),
                                                                                dataObjectId,
                                                                                explorerFilters));
                }

                return keyIds;
            }

            // An input of any other type reports no cached KeyIDs.
            return Enumerable.Empty<Int32>();
        }
    }
}
