/*
 * Shared pipeline for readers that pull records from a Viewpoint SQL Server database and deliver
 * only the changed ones. GetData builds a pointer from the subclass endpoint and takes the company
 * scope either from the audit override or from HQCO rows for the configured default companies. It
 * passes that scope to the subclass query. The resulting rows are returned as they are when a
 * change detector provider is registered in Autofac, and otherwise are filtered through a cache
 * stored under the organization id. Subclasses supply the endpoint, unique properties, audit
 * switch and query, and open connections through GetOpenConnection.
 */
using Autofac;
using ChangeAndDeletionTooling;
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using PriviNia.Core.Partners;

namespace Velrilin.Attachments.Vista.CacheWriter
{
    public abstract class ViewpointDataReaderBase:IDataReader, ISystemInterfaceDataObjectPointerProvider
    {
        /// <summary>
        /// Consulted only in GetData, to check whether IDataObjectChangeDetectorProvider is
        /// registered.
        /// </summary>
        private readonly ILifetimeScope _autofac;

        public ViewpointSystemConfig SystemConfig { get; }
        public IOrganizationContext OrganizationContext { get; }
        public ILogger Logger { get; }
        public HttpClient AppNetworkClient { get; set; }
        protected abstract string DataObjectCacheEndpoint { get; }
        protected abstract IEnumerable<string> UniqueProperties { get; }
        private string ConnectionString { get; }

        /// <summary>
        /// The arguments are null-checked first. The connection string is then built from
        /// SystemConfig, so SystemConfig must already be set, and an empty string throws before the
        /// reader exists.
        /// </summary>
        protected ViewpointDataReaderBase(ViewpointSystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger, IHttpClientFactory httpClientFactory, ILifetimeScope autofac)
        {
            _autofac = autofac ?? throw new ArgumentNullException(nameof(autofac));
            SystemConfig = systemConfig ?? throw new ArgumentNullException(nameof(systemConfig));
            OrganizationContext = organizationContext ?? throw new ArgumentNullException(nameof(organizationContext));
            Logger = logger ?? throw new ArgumentNullException(nameof(logger));
            ConnectionString = GetConnectionString();
            AppNetworkClient = httpClientFactory.CreateClient("AppNetwork");
        }

        public virtual Task<IEnumerable<object>> GetDataAsync(System.Threading.CancellationToken cancellationToken)
        {
            return Task.FromResult(GetData());
        }

        /// <summary>
        /// The HQCO lookup runs immediately inside this call. The data query runs only when the
        /// returned sequence is enumerated, so its SQL errors surface at the consumer.
        /// </summary>
        public IEnumerable<object> GetData()
        {
            var systemInterfaceObject = ProvideDataObjectPointer();
            var companyConfigs = AuditCheck() ? FindChangedRecordParametersViaAudit() : GetViewpointCompanyConfigurations();
            var viewpointObjects = GetViewpointObjects(companyConfigs);
            // When the provider is registered, every row from the query is returned without
            // consulting the local cache.
            if (_autofac.IsRegistered<IDataObjectChangeDetectorProvider>()) return viewpointObjects;

            // The cache is scoped per organization and per data object. For example, with
            // organization id 42 the path is "Velrilin\Vista\42", and each reader gets its own
            // entries through its DataObjectCode. UniqueProperties decides which records count as
            // the same record between runs.
            var cacheFilter = new CacheFilter($"{DiffyDbRelativePath}\\{OrganizationContext.GetOrganizationId()}","Vista",UniqueProperties, systemInterfaceObject.DataObjectCode);
            // The cache filter drops unchanged records, and each remaining record is converted
            // back to a JObject.
            return cacheFilter.FilterOutUnchanged(viewpointObjects).Select(JObject.FromObject);
        }

        /// <summary>
        /// Count(1) is read as a bool, so 0 gives false and any positive count gives true.
        /// Object_ID returns NULL for an unknown table, so a missing table also gives false. The
        /// query runs inside the caller's transaction.
        /// </summary>
        protected static bool IsColumnExists(string tableName, string columnName,SqlConnection conn,SqlTransaction trans)
        {
            return conn.ExecuteScalar<bool>(@"SELECT Count(1) FROM sys.columns 
                                              WHERE Name = @columnName
                                              AND Object_ID = Object_ID(@tableName)", new { columnName, tableName }, transaction:trans);
        }
        public string DiffyDbRelativePath => "Velrilin\\Vista";

        public Task<SystemInterfaceDataObjectPointer> ProvideDataObjectPointerAsync(System.Threading.CancellationToken cancellationToken)
        {
            return Task.FromResult(ProvideDataObjectPointer());
        }

        public SystemInterfaceDataObjectPointer ProvideDataObjectPointer()
        {
            return new SystemInterfaceDataObjectPointer(DataObjectCacheEndpoint);
        }

        public Task<IEnumerable<string>> ProvideUniquePropertiesAsync(System.Threading.CancellationToken cancellationToken)
        {
            return Task.FromResult(UniqueProperties);
        }

        /// <summary>
        /// Each call opens a new connection, which the caller owns and must dispose.
        /// </summary>
        internal SqlConnection GetOpenConnection()
        {
            var connection = new SqlConnection(ConnectionString);
            connection.Open();
            return connection;
        }

        /// <summary>
        /// Query buffers all rows, so the array is complete before the connection is disposed.
        /// Company ids with no HQCO row are simply absent from the result.
        /// </summary>
        private HQCoRecord[] GetCompanyGroupConfigurations(int[] companies)
        {
            using (var conn = GetOpenConnection())
            {
                var companyGroupConfigs = conn.Query<HQCoRecord>("SELECT * FROM [HQCO] WHERE HQCo IN @companies", new
                {
                    companies
                });
                return companyGroupConfigs.ToArray();
            }
        }

        /// <summary>
        /// Each group list is the distinct set over the returned companies. For example, companies
        /// 1 and 2 that share VendorGroup 1 give VendorGroups [1] and Companies [1, 2].
        /// </summary>
        private CompanyConfigSquashed GetViewpointCompanyConfigurations()
        {
            var companyGroupConfigs = GetCompanyGroupConfigurations(SystemConfig.CompanyGroupConfigs.DefaultCompanies);
            return new CompanyConfigSquashed
            {
                Companies = companyGroupConfigs.Select(x => x.HQCo).Distinct().ToArray(),
                CustomerGroups = companyGroupConfigs.Select(x => x.CustGroup).Distinct().ToArray(),
                VendorGroups = companyGroupConfigs.Select(x => x.VendorGroup).Distinct().ToArray(),
                PhaseGroups = companyGroupConfigs.Select(x => x.PhaseGroup).Distinct().ToArray(),
                MaterialGroups = companyGroupConfigs.Select(x => x.MatlGroup).Distinct().ToArray(),
                ContactGroups = companyGroupConfigs.Select(x => x.ContactGroup).Distinct().ToArray(),
                TaxGroups = companyGroupConfigs.Select(x => x.TaxGroup).Distinct().ToArray(),
                ShopGroups = companyGroupConfigs.Select(x => x.ShopGroup).Distinct().ToArray(),
                EMGroups = companyGroupConfigs.Select(x => x.EMGroup).Distinct().ToArray()
            };
        }

        /// <summary>
        /// Null, empty or whitespace input throws. Otherwise MARS is forced on, so
        /// Server=s;Database=d comes back with MultipleActiveResultSets=True appended.
        /// </summary>
        internal string GetConnectionString()
        {
            var conn = SystemConfig.ConnectionString;
            //Setup the connection method
            if (string.IsNullOrWhiteSpace(conn))
            {
                throw new Exception("No Viewpoint Connection String input.");
            }
            var sqlb = new SqlConnectionStringBuilder(conn);
            if (sqlb.MultipleActiveResultSets == false)
            {
                //This is always required.  It allows you to run queries simultaneously.
                sqlb.MultipleActiveResultSets = true;
            }
            return sqlb.ConnectionString;
        }

        protected abstract bool AuditCheck();

        /// <summary>
        /// The default throws, and it is reached only when a subclass returns true from AuditCheck
        /// without overriding this method.
        /// </summary>
        protected virtual CompanyConfigSquashed FindChangedRecordParametersViaAudit() => throw new NotImplementedException();

        protected abstract IEnumerable<JToken> GetViewpointObjects(CompanyConfigSquashed companyConfigSquashed);
    }
}
