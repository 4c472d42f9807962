/*
 * Reads the jobs of each configured company from the JCJM table and attaches each job's reviewer,
 * approval-workflow and role rows as nested arrays, yielding one JSON object per job.
 * GetViewpointObjects walks the companies and streams GetJobs for each one. GetJobs opens a
 * connection and reads the highest KeyID of each of the four tables. It then builds SQL bounded by
 * those maxima, or uses the single-job variants when a job is named, queries the four tables with
 * the company as @JCCo, trims trailing spaces from selected text columns, and joins children to
 * parents on JCCo and Job. Both methods are iterators, so no query runs until the caller starts
 * enumerating, and the connection stays open until enumeration finishes or the enumerator is
 * disposed. A separate static builder returns an explicit-column JCJM select filtered on company
 * and job.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using Velrilin.Attachments.Vista.ConfigModels;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Dapper;
using System;
using GnetLogger;

namespace Velrilin.Attachments.Vista.jc.v2.jobs
{
    /// <summary>
    /// Job reader built on DataReaderBase; Logger, GetOpenConnection and JoinParentAndChildren are
    /// not defined here and come from the base.
    /// </summary>
    public class DataReader : DataReaderBase
    {
        /// <summary>
        /// Construction touches no database; all queries run only when GetJobs is enumerated.
        /// </summary>
        public DataReader(ViewpointSystemConfig systemConfig, ILogger logger, PriviNia.Core.SystemInterface.CacheWriterObjectConfig config = null)
            : base(systemConfig, logger)
        {
            // Nothing more to do in this constructor
        }

        /// <summary>
        /// Flattens the jobs of every company in the squashed config into one stream. Each company
        /// gets its own GetJobs call and so its own connection, opened when that company's first
        /// job is requested and disposed once its jobs are exhausted. An empty company list yields
        /// nothing.
        /// </summary>
        protected override IEnumerable<JObject> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            foreach (var company in companyConfigSquashed.Companies)
            {
                foreach (var obj in GetJobs(company))
                {
                    yield return obj;
                }
            }
        }

        #region Entity API Queries

        private static string JobSql(long maxKeyId) =>
            $@"
                            SELECT * 
                            FROM JCJM WITH (NOLOCK) 
                            WHERE 
                                JCCo = @JCCo
                                AND KeyID <= {maxKeyId}
                            ORDER BY JCCo, Job";

        /// <summary>
        /// Takes a nullable bound: a null maximum, as returned when the reviewer table has no rows,
        /// becomes 0, so the filter reads "KeyID &lt;= 0". Rows come back ordered by job, reviewer
        /// and sequence within the company.
        /// </summary>
        private static string ReviewerSql(long? maxKeyId) =>
            $@"
                                    SELECT *  
                                    FROM JCJR WITH (NOLOCK) 
                                    WHERE 
                                        JCCo = @JCCo
                                        AND KeyID <= {maxKeyId ?? 0}
                                    ORDER BY JCCo, Job, Reviewer, Seq";

        /// <summary>
        /// Same null-to-0 rule as the reviewer query; rows are ordered by job, document type and
        /// process.
        /// </summary>
        private static string WorkflowSql(long? maxKeyId) =>
            $@"
                                    SELECT *  
                                    FROM JCJobApprovalProcess WITH (NOLOCK) 
                                    WHERE 
                                        JCCo = @JCCo
                                        AND KeyID <= {maxKeyId ?? 0}
                                    ORDER BY JCCo, Job, DocType, Process";

        /// <summary>
        /// Same null-to-0 rule; rows are ordered by job, role and user name.
        /// </summary>
        private static string RoleSql(long? maxKeyId) =>
            $@"
                                SELECT *  
                                FROM JCJobRoles WITH (NOLOCK) 
                                WHERE 
                                    JCCo = @JCCo
                                    AND KeyID <= {maxKeyId ?? 0}
                                ORDER BY JCCo, Job, Role, VPUserName";

        #endregion

        #region Individual Grid Queries

        /// <summary>
        /// Returns the jobs of one company, or only the named job when job is not blank, each with
        /// Reviewers, Workflows and Roles arrays. As an iterator it does nothing until enumerated.
        /// The using block keeps the connection open across every yield and disposes it when the
        /// loop ends or when the caller stops early and disposes the enumerator.
        /// </summary>
        public IEnumerable<JObject> GetJobs(int company, string job = null)
        {
            using (var conn = GetOpenConnection())
            {
                // Filled inside the try and enumerated after it, because C# does not allow yield
                // return inside a try block that has a catch clause.
                IEnumerable<JObject> parentJObject;
                try
                {
                    // Query max key ids of views
                    var jobMaxKeyId = conn.QueryMaxKeyIdFromView("JCJM", Logger);
                    // A null JCJM maximum means there are no job rows, so the method ends before
                    // any child table is queried. This check also applies when a single job was
                    // requested.
                    if (jobMaxKeyId == null)
                    {
                        yield break; // exit here if there are no records
                    }
                    // The child maxima may be null; the SQL helpers turn null into a bound of 0
                    // rather than failing.
                    var reviewerMaxKeyId = conn.QueryMaxKeyIdFromView("JCJR", Logger);
                    var workflowMaxKeyId = conn.QueryMaxKeyIdFromView("JCJobApprovalProcess", Logger);
                    var roleMaxKeyId = conn.QueryMaxKeyIdFromView("JCJobRoles", Logger);

                    // The Value access is reached only after the null check above.
                    var parentSql = JobSql(jobMaxKeyId.Value);
                    var reviewerSql = ReviewerSql(reviewerMaxKeyId);
                    var workflowSql = WorkflowSql(workflowMaxKeyId);
                    var roleSql = RoleSql(roleMaxKeyId);
                    // One dictionary is passed to all four queries, so the @Job added below
                    // reaches the child queries as well.
                    var parentParms = new Dictionary<string, object>() { { "@JCCo", company } };

                    // A null, empty or whitespace job means all jobs. The single-job queries
                    // filter on Job = @Job and carry no KeyID bound, so the maxima read above have
                    // no effect on this path.
                    if (!string.IsNullOrWhiteSpace(job))
                    {
                        // if they specified a job, change the SQL to specify to lookup just one job
                        parentSql = JobSqlWhereKey;
                        reviewerSql = ReviewerSqlWhereKey;
                        workflowSql = WorkflowSqlWhereKey;
                        roleSql = RoleSqlWhereKey;
                        parentParms.Add("@Job", job);
                    }

                    // Query rows into json objects (minimal transformation)
                    var parentJObjectComParent = conn.QueryForJObjectWithCustomFields(parentSql, parentParms, propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>()
                    {
                        {
                            "Job",
                            property => property.Value<string>()==null ? property : new JProperty( property.Name, property.Value<string>().TrimEnd(' ') ) // Trim
                        },
                        {
                            "Contract",
                            property => property.Value<string>()==null ? property : new JProperty( property.Name, property.Value<string>().TrimEnd(' ') ) // Trim
                        },
                        {
                            "BidNumber",
                            property => property.Value<string>()==null ? property : new JProperty( property.Name, property.Value<string>().TrimEnd(' ') ) // Trim                            
                        },
                        {
                            "MailState",
                            property => property.Value<string>()==null ? property : new JProperty( property.Name, property.Value<string>().TrimEnd(' ') ) // Trim
                        },
                        {
                            "ShipState",
                            property => property.Value<string>()==null ? property : new JProperty( property.Name, property.Value<string>().TrimEnd(' ') ) // Trim
                        },
                        {
                            "TaxCode",
                            property => property.Value<string>()==null ? property : new JProperty( property.Name, property.Value<string>().TrimEnd(' ') ) // Trim
                        },
                        {
                            "PRLocalCode",
                            property => property.Value<string>()==null ? property : new JProperty( property.Name, property.Value<string>().TrimEnd(' ') ) // Trim
                        },
                        {
                            "PRStateCode",
                            property => property.Value<string>()==null ? property : new JProperty( property.Name, property.Value<string>().TrimEnd(' ') ) // Trim
                        },
                        {
                            "SLCompGroup",
                            property => property.Value<string>()==null ? property : new JProperty( property.Name, property.Value<string>().TrimEnd(' ') ) // Trim
                        },
                        {
                            "POCompGroup",
                            property => property.Value<string>()==null ? property : new JProperty( property.Name, property.Value<string>().TrimEnd(' ') ) // Trim
                        },
                        {
                            "RevGrpInv",
                            property => property.Value<string>()==null ? property : new JProperty( property.Name, property.Value<string>().TrimEnd(' ') ) // Trim
                        },
                        {
                            "TimesheetRevGroup",
                            property => property.Value<string>()==null ? property : new JProperty( property.Name, property.Value<string>().TrimEnd(' ') ) // Trim
                        },
                        {
                            "PRLeaveLevel",
                            property => property.Value<string>()==null ? property : new JProperty( property.Name, property.Value<string>().TrimEnd(' ') ) // Trim
                        },
                    });


                    // Each child query trims trailing spaces from Job just as the parent query
                    // does, so Match compares like with like. For example, a JCJM value "1001  "
                    // and a JCJR value "1001  " both become "1001". TrimEnd(' ') removes spaces
                    // only, and a null value passes through unchanged. For reviewers,
                    // OptionalReviewerYN is supplied as "N" through propertiesToAddIfNotSelected.
                    parentJObject = JoinParentAndChildren(parentJObjectComParent,
                        new ChildForJoin()
                        {
                            ParentPropertyNameToCreate = "Reviewers",
                            Child = conn.QueryForJObjectWithCustomFields(reviewerSql, parentParms, propertiesToAddIfNotSelected: new List<JProperty>()
                                {
                                    new JProperty("OptionalReviewerYN", "N")
                                }, 
                                propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>()
                                {
                                    {
                                        "Job",
                                        property => property.Value<string>()==null ? property : new JProperty( property.Name, property.Value<string>().TrimEnd(' ') ) // Trim
                                    },
                                    {
                                        "Reviewer",
                                        property => property.Value<string>()==null ? property : new JProperty( property.Name, property.Value<string>().TrimEnd(' ') ) // Trim
                                    },
                                }
                            ), 
                            Match = (p, c) =>
                            {
                                // A child belongs to a parent only when both company and trimmed
                                // job are equal. ChildPropertiesToRemove lists exactly the two
                                // keys compared here.
                                return JToken.DeepEquals(p["JCCo"], c["JCCo"]) && JToken.DeepEquals(p["Job"], c["Job"]);
                            },
                            ChildPropertiesToRemove = new List<string>(){"JCCo", "Job"}
                        },
                        new ChildForJoin()
                        {
                            ParentPropertyNameToCreate = "Workflows",
                            Child = conn.QueryForJObjectWithCustomFields(workflowSql, parentParms, propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>()
                                {
                                    {
                                        "Job",
                                        property => property.Value<string>()==null ? property : new JProperty( property.Name, property.Value<string>().TrimEnd(' ') ) // Trim
                                    },
                                    {
                                        "DocType",
                                        property => property.Value<string>()==null ? property : new JProperty( property.Name, property.Value<string>().TrimEnd(' ') ) // Trim
                                    },
                                    {
                                        "Process",
                                        property => property.Value<string>()==null ? property : new JProperty( property.Name, property.Value<string>().TrimEnd(' ') ) // Trim
                                    },
                                }
                            ),
                            Match = (p, c) =>
                            {
                                // Workflow rows also trim DocType and Process, the columns they
                                // are ordered by, and are matched on the same company and job
                                // pair.
                                return JToken.DeepEquals(p["JCCo"], c["JCCo"]) && JToken.DeepEquals(p["Job"], c["Job"]);
                            },
                            ChildPropertiesToRemove = new List<string>(){"JCCo", "Job"}
                        },
                        new ChildForJoin()
                        {
                            ParentPropertyNameToCreate = "Roles",
                            Child = conn.QueryForJObjectWithCustomFields(roleSql, parentParms, propertyOperations: new Dictionary<string, Func<JProperty, JProperty>>()
                                {
                                    {
                                        "Job",
                                        property => property.Value<string>()==null ? property : new JProperty( property.Name, property.Value<string>().TrimEnd(' ') ) // Trim
                                    },
                                    {
                                        "Role",
                                        property => property.Value<string>()==null ? property : new JProperty( property.Name, property.Value<string>().TrimEnd(' ') ) // Trim
                                    },
                                    {
                                        "VPUserName",
                                        property => property.Value<string>()==null ? property : new JProperty( property.Name, property.Value<string>().TrimEnd(' ') ) // Trim
                                    },
                                }
                            ),
                            Match = (p, c) =>
                            {
                                // Role rows trim Role and VPUserName and are matched on the same
                                // company and job pair as the other children.
                                return JToken.DeepEquals(p["JCCo"], c["JCCo"]) && JToken.DeepEquals(p["Job"], c["Job"]);
                            },
                            ChildPropertiesToRemove = new List<string>(){"JCCo", "Job"}
                        });
                }
                catch (Exception ex)
                {
                    // this can happen if data is malformed or if the connection timed out
                    this.Logger.Error(ex);
                    // A bare throw rethrows after logging and keeps the original stack trace.
                    // Exceptions raised by the loop below fall outside this handler.
                    throw;
                }

                // Streams the joined jobs to the caller while the connection from the using block
                // is still open.
                foreach (var j in parentJObject)
                {
                    yield return j;
                }
            }
        }

        #endregion

        #region Objects as Sql Strings

        public static string GetSqlStringWhereNaturalEqual()
        {
            // The appended clause begins with a line break and ends with a semicolon, so it must
            // be the last part of the statement.
            return DataReader.SqlString + " \r\n                WHERE JCCo = @JCCo\r\n                  AND Job = @Job;";
        }

        private static string SqlString
        {
            get
            {
                // Each column is aliased to its own name, so result property names match the
                // column names. The text ends after the FROM clause with a trailing space, so a
                // WHERE clause can follow directly.
                return @"SELECT [JCCo] [JCCo],
          [Job] [Job],
          [Description] [Description],
          [Contract] [Contract],
          [JobStatus] [JobStatus],
          [BidNumber] [BidNumber],
          [LockPhases] [LockPhases],
          [ProjectMgr] [ProjectMgr],
          [JobPhone] [JobPhone],
          [JobFax] [JobFax],
          [MailAddress] [MailAddress],
          [MailCity] [MailCity],
          [MailState] [MailState],
          [MailZip] [MailZip],
          [MailAddress2] [MailAddress2],
          [ShipAddress] [ShipAddress],
          [ShipCity] [ShipCity],
          [ShipState] [ShipState],
          [ShipZip] [ShipZip],
          [ShipAddress2] [ShipAddress2],
          [LiabTemplate] [LiabTemplate],
          [TaxGroup] [TaxGroup],
          [TaxCode] [TaxCode],
          [InsTemplate] [InsTemplate],
          [MarkUpDiscRate] [MarkUpDiscRate],
          [PRLocalCode] [PRLocalCode],
          [PRStateCode] [PRStateCode],
          [Certified] [Certified],
          [EEORegion] [EEORegion],
          [SMSACode] [SMSACode],
          [CraftTemplate] [CraftTemplate],
          [ProjMinPct] [ProjMinPct],
          [Notes] [Notes],
          [SLCompGroup] [SLCompGroup],
          [POCompGroup] [POCompGroup],
          [VendorGroup] [VendorGroup],
          [ArchEngFirm] [ArchEngFirm],
          [OTSched] [OTSched],
          [PriceTemplate] [PriceTemplate],
          [HaulTaxOpt] [HaulTaxOpt],
          [GeoCode] [GeoCode],
          [BaseTaxOn] [BaseTaxOn],
          [UpdatePlugs] [UpdatePlugs],
          [UniqueAttchID] [UniqueAttchID],
          [ContactCode] [ContactCode],
          [ClosePurgeFlag] [ClosePurgeFlag],
          [OurFirm] [OurFirm],
          [AutoAddItemYN] [AutoAddItemYN],
          [OverProjNotes] [OverProjNotes],
          [WghtAvgOT] [WghtAvgOT],
          [HrsPerManDay] [HrsPerManDay],
          [AutoGenSubNo] [AutoGenSubNo],
          [SecurityGroup] [SecurityGroup],
          [DefaultStdDaysDue] [DefaultStdDaysDue],
          [DefaultRFIDaysDue] [DefaultRFIDaysDue],
          [UpdateAPActualsYN] [UpdateAPActualsYN],
          [UpdateMSActualsYN] [UpdateMSActualsYN],
          [AutoGenPCONo] [AutoGenPCONo],
          [AutoGenMTGNo] [AutoGenMTGNo],
          [AutoGenRFINo] [AutoGenRFINo],
          [RateTemplate] [RateTemplate],
          [KeyID] [KeyID],
          [RevGrpInv] [RevGrpInv],
          [MailCountry] [MailCountry],
          [ShipCountry] [ShipCountry],
          [CertDate] [CertDate],
          [AutoGenRFQNo] [AutoGenRFQNo],
          [ApplyEscalators] [ApplyEscalators],
          [UseTaxYN] [UseTaxYN],
          [TimesheetRevGroup] [TimesheetRevGroup],
          [PotentialProjectID] [PotentialProjectID],
          [PCVisibleInJC] [PCVisibleInJC],
          [SubmittalReviewDaysResponsibleFirm] [SubmittalReviewDaysResponsibleFirm],
          [SubmittalReviewDaysApprovingFirm] [SubmittalReviewDaysApprovingFirm],
          [SubmittalReviewDaysRequestingFirm] [SubmittalReviewDaysRequestingFirm],
          [SubmittalReviewDaysAutoCalcYN] [SubmittalReviewDaysAutoCalcYN],
          [SubmittalApprovingFirm] [SubmittalApprovingFirm],
          [SubmittalApprovingFirmContact] [SubmittalApprovingFirmContact],
          [FourProjectsContainerName] [FourProjectsContainerName],
          [FourProjectsContainerId] [FourProjectsContainerId],
          [ConstructionType] [ConstructionType],
          [PRLeaveLevel] [PRLeaveLevel] 
          FROM [JCJM] WITH (NOLOCK) ";
            }
        }

        #endregion


        // These queries are used when a specific job is being requested
        private static readonly string JobSqlWhereKey = $@"
                            SELECT * 
                            FROM JCJM WITH (NOLOCK) 
                            WHERE JCCo = @JCCo
                            AND Job = @Job
                            ORDER BY JCCo, Job";
        /// <summary>
        /// Like the single-job JCJM query above it, this has no KeyID bound, so it can return
        /// reviewer rows added after the maxima were read. The interpolated string has no holes, so
        /// its text is fixed.
        /// </summary>
        private static readonly string ReviewerSqlWhereKey = $@"
                                    SELECT *  
                                    FROM JCJR WITH (NOLOCK) 
                                    WHERE JCCo = @JCCo
                                    AND Job = @Job
                                    ORDER BY JCCo, Job, Reviewer, Seq";
        /// <summary>
        /// Same shape as the reviewer variant: filtered on company and job only, with the workflow
        /// ordering kept.
        /// </summary>
        private static readonly string WorkflowSqlWhereKey = $@"
                                    SELECT *  
                                    FROM JCJobApprovalProcess WITH (NOLOCK) 
                                    WHERE JCCo = @JCCo
                                    AND Job = @Job
                                    ORDER BY JCCo, Job, DocType, Process";
        private static readonly string RoleSqlWhereKey = $@"
                                SELECT *  
                                FROM JCJobRoles WITH (NOLOCK) 
                                WHERE JCCo = @JCCo
                                AND Job = @Job
                                ORDER BY JCCo, Job, Role, VPUserName";
    }
}
