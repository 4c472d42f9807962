/*
 * Reads every PM firm type from bPMFT in KeyID order and streams each as a JSON token; unlike the
 * other readers here it ignores the company configuration, so the full table is read on each run.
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
    public class FirmTypesDataReader : ViewpointDataReaderBase
    {
        protected override string DataObjectCacheEndpoint { get => "Viewpoint/pm/1/firm_types"; }

        protected override IEnumerable<string> UniqueProperties =>
            new[] { "KeyID" };

        public FirmTypesDataReader(ViewpointSystemConfig systemConfig,
    IOrganizationContext organizationContext, ILogger logger, IHttpClientFactory httpClientFactory, ILifetimeScope autofac) : base(systemConfig,
        organizationContext, logger, httpClientFactory, autofac)
        { }

        protected override bool AuditCheck()
        {
            return false;
        }

        protected override CompanyConfigSquashed FindChangedRecordParametersViaAudit()
        {
            // Any call throws NotImplementedException.
            throw new NotImplementedException();
        }

        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // The connection opens only when enumeration starts and is disposed after the last row
            // is yielded or the caller stops early.
            using (var conn = GetOpenConnection())
            {
                var firmTypes = conn.Query<FirmType>(GetSqlString());

                foreach (var firmType in firmTypes)
                {
                    yield return JObject.FromObject(firmType);
                }
            }
        }
        public static string GetSqlString(int? keyid = null)
        {
            // FirmType is returned under the alias FirmTypeFirmType, so Dapper fills the FirmType
            // model property of that name; an alias with no matching property leaves that property
            // at its default.
            return $@"
    SELECT 
        [FirmType] [FirmTypeFirmType],
        [Description] [Description],
        [Notes] [Notes],
        [UniqueAttchID] [UniqueAttchID],
        [KeyID] [KeyID]
    FROM [bPMFT] WITH (NOLOCK) 
    ORDER BY KeyID";
        }
    }
}
