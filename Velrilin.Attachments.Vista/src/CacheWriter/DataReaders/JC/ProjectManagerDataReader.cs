/*
 * Reads project manager rows from bJCMP for the configured companies and yields each as a JSON
 * object for the project manager cache endpoint. An optional key narrows the result to one row.
 */
using Autofac;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter.Models.JC;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Net.Http;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.JC
{
    public class ProjectManagerDataReader : ViewpointDataReaderBase
    {
        /// <summary>
        /// Optional key; when set, it is combined with the company filter rather than replacing it.
        /// </summary>
        private readonly int? _keyId;

        protected override string DataObjectCacheEndpoint => "Viewpoint/jc/1/project_manager";
        protected override IEnumerable<string> UniqueProperties => new[] { "KeyID" };

        public ProjectManagerDataReader(ViewpointSystemConfig systemConfig,
                                        IOrganizationContext organizationContext,
                                        ILogger logger,
                                        IHttpClientFactory httpClientFactory,
                                        ILifetimeScope autofac)
                          : base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
        {
        }

        protected override bool AuditCheck() => false;

        protected override CompanyConfigSquashed FindChangedRecordParametersViaAudit()
        {
            throw new System.NotImplementedException();
        }

        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            using (SqlConnection conn = this.GetOpenConnection())
            {
                // The company list and the key are always bound. A null companyConfigSquashed
                // throws when enumeration starts, after the connection opens.
                IEnumerable<ProjectManager> projectManagers = conn.QueryUnbuffered<ProjectManager>(GetSqlString(_keyId), new { companyConfigSquashed.Companies, KeyId = _keyId });
                foreach (ProjectManager projectManager in projectManagers)
                    yield return JObject.FromObject(projectManager);
            }
        }

        public static string GetSqlString(int? keyId = null)
        {
            return SqlString + $@" 
                WHERE JCCo IN @Companies
                {(keyId.HasValue ? "AND KeyID = @KeyID" : string.Empty)}";
        }

        /// <summary>
        /// JCCo, ProjectMgr, FAX and KeyID use literal aliases, so unlike the other columns they
        /// are not checked against the model by the compiler.
        /// </summary>
        private static string SqlString
        {
            get
            {
                return $@"SELECT pm.JCCo JCCo,
                                                     pm.ProjectMgr ProjectMgr,
                                                     pm.Name {nameof(ProjectManager.Name)},
                                                     pm.Phone {nameof(ProjectManager.Phone)},
                                                     pm.FAX FAX,
                                                     pm.MobilePhone {nameof(ProjectManager.MobilePhone)},
                                                     pm.Pager {nameof(ProjectManager.Pager)},
                                                     pm.Internet {nameof(ProjectManager.Internet)},
                                                     pm.Email {nameof(ProjectManager.Email)},
                                                     pm.UniqueAttchID {nameof(ProjectManager.UniqueAttchId)},
                                                     pm.KeyID KeyID
                                            FROM bJCMP pm WITH (NOLOCK) ";
            }
        }
    }
}
