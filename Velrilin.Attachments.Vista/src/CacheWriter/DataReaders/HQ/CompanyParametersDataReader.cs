/*
 * Reads company header rows and their process rows from the Viewpoint database in one
 * two-statement batch, and turns each company into a JSON object for the cache endpoint.
 * GetSqlString joins three pieces: the company query, an optional key filter and the process
 * query. GetViewpointObjects runs that batch through Dapper's QueryMultiple, reads both result
 * sets in order and attaches to each company the process rows that share its HQCo. Results are
 * produced lazily, so the query runs and the connection stays open only while a caller enumerates.
 */
using Dapper;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.CacheWriter;
using Velrilin.Attachments.Vista.CacheWriter.Models.HQ;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Velrilin.Attachments.Vista.CacheWriter.DataReaders;
using Autofac;
using GnetLogger;
using System.Net.Http;

namespace Velrilin.Attachments.Vista.CacheWriter.DataReaders.HQ
{
    /// <summary>
    /// Company Parameters. 
    /// </summary>
    public class CompanyParametersDataReader : ViewpointDataReaderBase
    {
        /// <summary>
        /// Key that narrows the company query to one row; null selects every company. It goes both
        /// to GetSqlString and into the KeyId parameter, so the text and the bound value stay in
        /// step.
        /// </summary>
        private int? _keyId;

        protected override string DataObjectCacheEndpoint => "Viewpoint/hq/1/companyparameters";
        /// <summary>
        /// Matches the KeyID alias selected by CompanyParametersSqlString.
        /// </summary>
        protected override IEnumerable<string> UniqueProperties => new[] { "KeyID" };

        public CompanyParametersDataReader(ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger, IHttpClientFactory httpClientFactory, ILifetimeScope autofac)
                                    : base(systemConfig, organizationContext, logger, httpClientFactory, autofac)
        {
        }

        protected override bool AuditCheck() => false;

        protected override CompanyConfigSquashed FindChangedRecordParametersViaAudit()
        {
            throw new System.NotImplementedException();
        }

        public static string GetSqlString(int? keyId = null)
        {
            return CompanyParametersSqlString + $@" 
                {(keyId.HasValue ? "WHERE KeyID = @KeyID" : string.Empty)};
                {CompanyProcessSqlString}";
        }

        protected override IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed)
        {
            // Both usings wrap the yield loop, so the connection and reader are disposed when
            // enumeration ends or the caller disposes the enumerator early.
            using (SqlConnection conn = this.GetOpenConnection())
            using (var multi = conn.QueryMultiple(GetSqlString(_keyId), new { KeyId = _keyId }))
            {
                // Result sets come back strictly in batch order, so companies must be read before
                // processes. Passing true buffers the whole set, which lets the reader move to the
                // second set while the first is still being iterated.
                IEnumerable<CompanyParameters> companyParameters = multi.Read<CompanyParameters>(true);
                IEnumerable<CompanyProcess> companyProcesses = multi.Read<CompanyProcess>(true);
                foreach (CompanyParameters companyParameter in companyParameters)
                {
                    // Pairs processes with the company in memory by HQCo, scanning the full
                    // process list for each company. A company with no processes gets an empty
                    // array, not null.
                    companyParameter.Process = companyProcesses.Where(companyProcess => companyProcess.HQCo == companyParameter.HQCo).ToArray();
                    yield return JObject.FromObject(companyParameter);
                }
            }
        }

        /// <summary>
        /// Each column is aliased to a property name through nameof, so Dapper maps by name and a
        /// property rename updates the alias at compile time. AuditCoParams is the one literal
        /// alias. NOLOCK reads without shared locks, so rows from uncommitted transactions can
        /// appear. There is no trailing semicolon, so GetSqlString can append a WHERE clause.
        /// </summary>
        public static string CompanyParametersSqlString
        {
            get
            {
                return $@"SELECT [HQCo] [{nameof(CompanyParameters.HQCo)}],
                                                    [Name] [{nameof(CompanyParameters.Name)}],
                                                    [Address] [{nameof(CompanyParameters.Address)}],
                                                    [City] [{nameof(CompanyParameters.City)}],
                                                    [State] [{nameof(CompanyParameters.State)}],
                                                    [Zip] [{nameof(CompanyParameters.Zip)}],
                                                    [Address2] [{nameof(CompanyParameters.Address2)}],
                                                    [FedTaxId] [{nameof(CompanyParameters.FedTaxId)}],
                                                    [Phone] [{nameof(CompanyParameters.Phone)}],
                                                    [Fax] [{nameof(CompanyParameters.Fax)}],
                                                    [VendorGroup] [{nameof(CompanyParameters.VendorGroup)}],
                                                    [MatlGroup] [{nameof(CompanyParameters.MatlGroup)}],
                                                    [PhaseGroup] [{nameof(CompanyParameters.PhaseGroup)}],
                                                    [CustGroup] [{nameof(CompanyParameters.CustGroup)}],
                                                    [TaxGroup] [{nameof(CompanyParameters.TaxGroup)}],
                                                    [EMGroup] [{nameof(CompanyParameters.EMGroup)}],
                                                    [Vendor] [{nameof(CompanyParameters.Vendor)}],
                                                    [Customer] [{nameof(CompanyParameters.Customer)}],
                                                    [AuditCoParams] [AuditCoParams],
                                                    [AuditTax] [{nameof(CompanyParameters.AuditTax)}],
                                                    [AuditMatl] [{nameof(CompanyParameters.AuditMatl)}],
                                                    [Notes] [{nameof(CompanyParameters.Notes)}],
                                                    [UniqueAttchID] [{nameof(CompanyParameters.UniqueAttchId)}],
                                                    [ShopGroup] [{nameof(CompanyParameters.ShopGroup)}],
                                                    [STEmpId] [{nameof(CompanyParameters.STEmpId)}],
                                                    [MenuImage] [{nameof(CompanyParameters.MenuImage)}],
                                                    [KeyID] [{nameof(CompanyParameters.KeyID)}],
                                                    [Country] [{nameof(CompanyParameters.Country)}],
                                                    [DefaultCountry] [{nameof(CompanyParameters.DefaultCountry)}],
                                                    [ReportDateFormat] [{nameof(CompanyParameters.ReportDateFormat)}],
                                                    [ContactGroup] [{nameof(CompanyParameters.ContactGroup)}],
                                                    [AuditContact] [{nameof(CompanyParameters.AuditContact)}],
                                                    [QuebecEmployerID] [{nameof(CompanyParameters.QuebecEmployerID)}]
                                              FROM [HQCO] WITH (NOLOCK) ";
            }
        }

        /// <summary>
        /// Selects every company process row. HQCo is the column GetViewpointObjects uses to pair
        /// these rows with their company.
        /// </summary>
        public static string CompanyProcessSqlString
        {
            get
            {
                return $@"SELECT [Mod] [{nameof(CompanyProcess.Mod)}],
                                                     [HQCo] [{nameof(CompanyProcess.HQCo)}],
                                                     [DocType] [{nameof(CompanyProcess.DocType)}],
                                                     [Process] [{nameof(CompanyProcess.Process)}],
                                                     [Active] [{nameof(CompanyProcess.Active)}],
                                                     [Notes] [{nameof(CompanyProcess.Notes)}],
                                                     [UniqueAttchID] [{nameof(CompanyProcess.UniqueAttchId)}],
                                                     [KeyID] [{nameof(CompanyProcess.KeyID)}]
                                              FROM [vHQCompanyProcess] WITH (NOLOCK) ";
            }
        }
    }
}
