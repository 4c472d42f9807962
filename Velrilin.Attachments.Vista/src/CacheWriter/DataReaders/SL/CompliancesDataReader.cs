/*
 * Reads subcontract compliance rows from SLCT, limited to subcontracts in SLHD that pass an
 * optional closed-month filter, and yields each as a JToken. GetViewpointObjects runs the query
 * once per configured company on its own connection, binding the filter value from the injected
 * CompliancesDataReaderConfig. Records are identified by SLCo, SL, CompCode and Seq together.
 */
using System;
using System.Collections.Generic;
using Autofac;
using Dapper;
using GnetLogger;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter.Models.SL;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Net.Http;
using PriviNia.Core;
using PriviNia.Core.ApiClient;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.SL
{
    public class CompliancesDataReader : ViewpointDataReaderBase
    {
        private readonly CompliancesDataReaderConfig _slCompliancesConfig;

        protected override string DataObjectCacheEndpoint => "Viewpoint/sl/1/compliances";

        protected override IEnumerable<string> UniqueProperties { get { return new[] {"SLCo", "SL", "CompCode", "Seq"}; } }

        public CompliancesDataReader(ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger, IHttpClientFactory httpClientFactory, CompliancesDataReaderConfig slCompliancesConfig, ILifetimeScope autofac)
            :base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
        {
            _slCompliancesConfig = slCompliancesConfig;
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
        /// Rows stream with buffered: false, so each company's connection stays open while the
        /// caller consumes its rows and is disposed before the next company is queried.
        /// </summary>
        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            foreach (var comp in companyConfigSquashed.Companies)
            {
                using (var conn = GetOpenConnection())
                {
                    var compliances = conn.Query<Compliance>(GetSqlString()
                        , new {SLCo = comp, MthClosed = _slCompliancesConfig.SubcontractMthClosedFilter}, buffered: false);
                    foreach (var compliance in compliances)
                    {
                        yield return JToken.FromObject(compliance);
                    }
                }
            }
        }

        public static string GetSqlString()
        {

            return @"
    WITH SL ([SLCo], [SL])
    AS
    (
	    SELECT [SLCo] , [SL]
	    FROM [SLHD] WITH (NOLOCK) 
	    WHERE 
            SLCo = @SLCo
		    and
		    (
			    @MthClosed is null --get all
			    or
			    (MthClosed is null or MthClosed >= @MthClosed)
		    )
    )
    SELECT 
        ct.[SLCo] [SLCo], 
        RTRIM(ct.[SL]) [SL], 
        ct.[CompCode] [CompCode], 
        ct.[Seq] [Seq], 
        ct.[VendorGroup] [VendorGroup], 
        ct.[Vendor] [Vendor], 
        ct.[Description] [Description], 
        ct.[Verify] [Verify], 
        ct.[ExpDate] [ExpDate], 
        ct.[Complied] [Complied], 
        ct.[Notes] [Notes], 
        ct.[ReceiveDate] [ReceiveDate], 
        ct.[Limit] [Limit], 
        ct.[PurgeYN] [PurgeYN], 
        ct.[UniqueAttchID] [UniqueAttchID], 
        ct.[KeyID] [KeyID], 
        ct.[APRef] [APRef] 
    FROM SL sl 
    INNER JOIN [SLCT] ct WITH (NOLOCK) on sl.SLCo = ct.SLCo and sl.SL = ct.SL 
    ORDER BY ct.[SLCo], ct.[SL], ct.[CompCode], ct.[Seq] ";
        }
    }
}
