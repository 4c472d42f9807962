/*
 * Reads rows from a SQL Server database and uploads them in batches to an HTTP data cache.
 * RunAsync first reads the configured companies from bHQCO and packs their company and group
 * numbers into QueryConfig. Then, for each upload request marked Upload, it runs that request's
 * SQL with QueryConfig as the parameter object. In SendDeltas mode the rows pass through
 * ViewpointUploadFilter, which drops unchanged ones. The remaining rows are PUT in batches to a
 * URL built from the account, base URL, data object name and interface version.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Processors.ServiceRunners.Upload;

namespace PriviNia.Partners.Selrotix.VelrilinAppNetworkPlugin
{
    [ServiceRunner(ServiceName, typeof(ViewpointMicroRunnerConfig))]
    public class ViewpointMicroRunner : ConnectorUploadServiceRunner<ViewpointMicroRunnerConfig>
    {
        public const string ServiceName = "Selrotix Microservice";

        public static string AppNetworkPath = "/appnetwork/{account}/{systemSource}/{systemInterface}/{systemInterfaceVersion}/data/{dataObject}/cache";

        /// <summary>
        /// SetupViewpointCompanyConfigurations sets this once per run, and QueryAndUpload passes it
        /// to Dapper as the parameter object, so it must be filled before any QueryAndUpload call.
        /// </summary>
        private CompanyConfigSquashed QueryConfig { get; set; }

        private ViewpointUploadFilter ViewpointUploadFilter { get; }

        public ViewpointMicroRunner(IServiceJobContext jobContext, CancellationToken cancellationToken, IPriviNiaApiCommunicator apiCommunicator, string objectProcessorName)
            : base(jobContext, cancellationToken, apiCommunicator, objectProcessorName)
        {
            // Both constructors build the filter from the base runner's Log and OrganizationId
            // once base construction has run.
            ViewpointUploadFilter = new ViewpointUploadFilter(Log, OrganizationId);
        }

        public ViewpointMicroRunner(ServiceConfigurationBase serviceConfiguration, Guid jobId, IPriviNiaApiCommunicator apiCommunicator, string objectProcessorName)
            : base(serviceConfiguration, jobId, apiCommunicator, objectProcessorName)
        {
            ViewpointUploadFilter = new ViewpointUploadFilter(Log, OrganizationId);
        }

        public override async Task RunAsync()
        {
            // This must run before the loop, because QueryAndUpload binds the SQL parameters from
            // QueryConfig.
            SetupViewpointCompanyConfigurations();
            foreach (var request in Config.UploadRequests)
            {
                if (request.Upload)
                {
                    await QueryAndUpload(request);
                }
            }
        }

        private async Task QueryAndUpload(ViewpointUploadRequest uploadRequest)
        {
            IEnumerable<object> filteredObjects;
            using (var connection = CreateOpenSqlConnection())
            {
                // Dapper buffers the rows by default, so they stay usable after the connection is
                // disposed. It expands the array properties of QueryConfig for IN clauses such as
                // IN @Companies.
                var results = connection.Query<object>(uploadRequest.RequestSql, QueryConfig);
                // The delta result is turned into an array inside the using block. The comparison
                // therefore finishes while the connection is open, and the Count and Skip calls
                // below do not redo it.
                filteredObjects = Config.StreamUploadMode == StreamUploadMode.SendDeltas
                    ? ViewpointUploadFilter.FilterOutUnchanged(results, uploadRequest.UniquePropertyNameForDiffyUpload, "Velrilin2Runner" + uploadRequest.DataObjectName).ToArray()
                    : results;
            }

            var appNetworkUrl = new AppNetworkUrl(Config.AccountIdentifier, Config.BaseVelrilinUrl, uploadRequest.DataObjectName, uploadRequest.SystemInterfaceVersion);
            var url = appNetworkUrl.ToString();
            var client = new HttpClient();
            // processed counts the objects already sent. With 250 objects and an UploadThreshold
            // of 100, the loop sends 100, then 100, then 50, and stops when processed reaches 300.
            // With no objects, nothing is sent.
            var processed = 0;
            while (filteredObjects.Count() > processed)
            {
                // Each batch is sent as a JSON array with PUT, and an error status stops the run.
                var response = await client.PutAsJsonAsync(url, filteredObjects.Skip(processed).Take(Config.UploadThreshold));
                response.EnsureSuccessStatusCode();
                // Adding the full threshold after a short final batch still ends the loop, because
                // the loop only checks whether processed is below the count.
                processed += Config.UploadThreshold;
            }
        }

        private void SetupViewpointCompanyConfigurations()
        {
            using (var connection = CreateOpenSqlConnection())
            {
                // Each selected company row feeds every array below in the same order, so position
                // i in each array belongs to the same company. Group numbers shared by several
                // companies are repeated, not merged.
                var companies = connection.Query<DatabaseAccessors.VPClasses.HQCoRecord>(
                    "SELECT * FROM bHQCO WHERE HQCo IN @Companies",
                    new { Companies = Config.GroupConfigs.DefaultCompany }).ToArray();

                QueryConfig = new CompanyConfigSquashed
                {
                    Companies = companies.Select(x => x.HQCo).ToArray(),
                    CustomerGroups = companies.Select(x => x.CustGroup).ToArray(),
                    VendorGroups = companies.Select(x => x.VendorGroup).ToArray(),
                    PhaseGroups = companies.Select(x => x.PhaseGroup).ToArray(),
                    MaterialGroups = companies.Select(x => x.MatlGroup).ToArray(),
                    ContactGroups = companies.Select(x => x.ContactGroup).ToArray(),
                    TaxGroups = companies.Select(x => x.TaxGroup).ToArray(),
                    ShopGroups = companies.Select(x => x.ShopGroup).ToArray(),
                    EquipmentMaterialShopGroups = companies.Select(x => x.EMGroup).ToArray()
                };
            }
        }

        /// <summary>
        /// Returns a connection that is already open. The caller owns the connection and disposes
        /// it, as both callers do with using.
        /// </summary>
        private SqlConnection CreateOpenSqlConnection()
        {
            var connection = new SqlConnection(Config.ConnectionString);
            connection.Open();
            return connection;
        }
    }

    /// <summary>
    /// Parameter object for every RequestSql. Each property name is the name of an @ parameter that
    /// the query strings can use.
    /// </summary>
    public class CompanyConfigSquashed
    {
        public int[] Companies { get; set; }
        public int[] CustomerGroups { get; set; }
        public int[] VendorGroups { get; set; }
        public int[] PhaseGroups { get; set; }
        public int[] MaterialGroups { get; set; }
        public int[] ContactGroups { get; set; }
        public int[] TaxGroups { get; set; }
        public int[] ShopGroups { get; set; }
        public int[] EquipmentMaterialShopGroups { get; set; }
    }
}
