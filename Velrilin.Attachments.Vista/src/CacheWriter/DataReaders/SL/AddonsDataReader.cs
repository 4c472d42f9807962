/*
 * Reads subcontract add-on rows from the SLAD table one company at a time and yields each as a
 * JToken for the endpoint in DataObjectCacheEndpoint. GetViewpointObjects walks the configured
 * company list, opens a connection for each company and streams that company's rows through the
 * fixed query from GetSqlString. Rows are keyed by KeyID, and AuditCheck returns false.
 */
using System;
using System.Collections.Generic;
using Autofac;
using Dapper;
using GnetLogger;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Data.SqlClient;
using System.Net.Http;
using PriviNia.Core;
using PriviNia.Core.ApiClient;
using PriviNia.Core.SystemInterface;
using Velrilin.Attachments.Vista.CacheWriter.Models.SL;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.SL
{
    public class AddonsDataReader : ViewpointDataReaderBase
    {
        protected override string DataObjectCacheEndpoint => "Viewpoint/sl/1/addons";

        protected override IEnumerable<string> UniqueProperties
        {
            get { return new[] { "KeyID" }; }
        }

        public AddonsDataReader(ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext,
            ILogger logger, IHttpClientFactory httpClientFactory, ILifetimeScope autofac) 
            : base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
        {
        }

        protected override bool AuditCheck()
        {
            return false;
        }

        protected override CompanyConfigSquashed FindChangedRecordParametersViaAudit()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// A fresh connection is opened for each company and disposed once that company's rows are
        /// exhausted, before the next company starts. With buffered: false, Dapper streams rows
        /// from the open reader, so the caller handles each row while the connection is still open.
        /// Stopping enumeration early disposes the connection.
        /// </summary>
        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {

            foreach (var company in companyConfigSquashed.Companies)
            {
                using (var conn = GetOpenConnection())
                {
                    // KeyID is passed as null, so the first WHERE branch is false and the second
                    // keeps every row whose SLCo is the current company. Example: for company 1
                    // the query returns all SLAD rows with SLCo = 1, sorted by KeyID.
                    int? KeyID = null;
                    var addons = conn.Query<Addon>(GetSqlString(), new { SLCo = company, KeyID = KeyID}, buffered: false);
                    foreach (var addon in addons)
                    {
                        yield return JToken.FromObject(addon);
                    }
                }
            }


        }

        public static string GetSqlString()
        {
            return SqlString;
        }

        private static string SqlString => @"SELECT [SLCo] [SLCo],
                                                     [Addon] [AddonId],
                                                     [Description] [Description],
                                                     [Type] [Type],
                                                     [Pct] [Pct],
                                                     [Amount] [Amount],
                                                     [ApplyPct] [ApplyPct],
                                                     [Phase] [Phase],
                                                     [JCCType] [JCCType],
                                                     [Notes] [Notes],
                                                     [UniqueAttchID] [UniqueAttchID],
                                                     [PhaseGroup] [PhaseGroup],
                                                     [KeyID] [KeyID]
                                                FROM [SLAD] WITH (NOLOCK) 
                                                WHERE 
                                                    (@KeyID is not null AND KeyID = @KeyID)
                                                  OR
                                                    (@KeyID is null AND
                                                        (SLCo = @SLCo)
                                                    )
                                                ORDER BY KeyID";
    }
}
