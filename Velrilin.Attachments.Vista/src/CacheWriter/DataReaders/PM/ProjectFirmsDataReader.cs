/*
 * Streams PM project firm rows from bPMPF as JSON tokens, one query per company in the squashed
 * configuration, each on a connection that is disposed once that company's rows have been yielded.
 * Rows for a company arrive in KeyID order, and companies follow the order of Companies.
 */
using Autofac;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter.Models.PM;
using Velrilin.Attachments.Vista.ConfigModels;
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.PM
{
    public class ProjectFirmsDataReader : ViewpointDataReaderBase
    {
        protected override string DataObjectCacheEndpoint { get => "Viewpoint/pm/1/project_firms"; }

        protected override IEnumerable<string> UniqueProperties =>
            new[] { "KeyID" };

        public ProjectFirmsDataReader(ViewpointSystemConfig systemConfig,
            IOrganizationContext organizationContext, ILogger logger, IHttpClientFactory httpClientFactory, ILifetimeScope autofac) : base(systemConfig,
                organizationContext, logger, httpClientFactory, autofac)
        { }

        protected override bool AuditCheck()
        {
            // Always false; project firms have no audit-based change lookup.
            return false;
        }

        protected override CompanyConfigSquashed FindChangedRecordParametersViaAudit()
        {
            throw new NotImplementedException();
        }

        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // No companies means no connection is opened and the sequence is empty.
            foreach (var company in companyConfigSquashed.Companies)
            {
                using (var conn = GetOpenConnection())
                {
                    // The buffered query loads all of the company's rows before the first yield,
                    // with the company bound as @PMCo.
                    var projectFirm = conn.Query<ProjectFirm>(GetSqlString(), new
                    {
                        PMCo = company,
                    });

                    foreach (var f in projectFirm)
                    {
                        yield return JObject.FromObject(f);
                    }
                }
            }
        }
        public static string GetSqlString()
        {
            // Only the company filters rows, so firms from every project of that company come back
            // together.
            return $@"
    SELECT 
        [PMCo] [PMCo],
        [Project] [Project],
        [Seq] [Seq],
        [VendorGroup] [VendorGroup],
        [FirmNumber] [FirmNumber],
        [ContactCode] [ContactCode],
        [Description] [Description],
        [Notes] [Notes],
        [UniqueAttchID] [UniqueAttchID],
        [PortalSiteAccess] [PortalSiteAccess],
        [KeyID] [KeyID],
        [EmailOption] [EmailOption],
        [InviteTo4PRequested] [InviteTo4PRequested] 
    FROM [bPMPF] WITH (NOLOCK) 
    WHERE PMCo = @PMCo 
    ORDER BY KeyID";
        }
    }
}
