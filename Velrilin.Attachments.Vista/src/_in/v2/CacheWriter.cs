/*
 * Registers one data reader for each vista/in/2 object pointer of the cache writer service, and
 * supplies the change detector the base class requests per pointer. Each reader is paired with a
 * CacheWriterObjectConfig whose UploadObject comes from that object's Enable switch in
 * CacheWriterConfig.ApiConfig, defaulting to false when any level is null. Change detection is
 * delegated to the injected IDataObjectChangeDetectorProvider, which is stored before any
 * registration runs.
 */
using ChangeAndDeletionTooling;
using PriviNia.Core;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista._in.v2.adj_batch_entries;
using Velrilin.Attachments.Vista._in.v2.location_groups;
using Velrilin.Attachments.Vista._in.v2.location_mats;
using Velrilin.Attachments.Vista.ConfigModels;
using System.Data.SqlClient;
using System.Net.Http;
using System.Threading;
using Autofac;
using GnetLogger;
using Velrilin.Attachments.Vista._in.v2.adj_batches;
using Velrilin.Attachments.Vista._in.v2.bill_of_mat_overs;
using Velrilin.Attachments.Vista._in.v2.bill_of_mats;
using Velrilin.Attachments.Vista._in.v2.company_parameters;
using Velrilin.Attachments.Vista._in.v2.location_cat_over;
using Velrilin.Attachments.Vista._in.v2.location_co_cat_over;
using Velrilin.Attachments.Vista._in.v2.location_co_over;
using Velrilin.Attachments.Vista._in.v2.locations;
using Velrilin.Attachments.Vista._in.v2.transfer_batches;
using Velrilin.Attachments.Vista.CacheWriter;
using Formatting = Newtonsoft.Json.Formatting;

namespace Velrilin.Attachments.Vista._in.v2
{
    /// <summary>
    /// CacheWriterConfig here is also the base class's first generic argument, so Config in the
    /// constructor is that type.
    /// </summary>
    [ServiceRunner(ServiceRunnerName, typeof(CacheWriterConfig), typeof(ViewpointSystemConfig))]
    public class CacheWriter : CacheWriterServiceWithDiffySupportV2<CacheWriterConfig, ViewpointSystemConfig>
    {
        /// <summary>
        /// Assigned once in the constructor and consulted on every GetChangeDetector call.
        /// </summary>
        private readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;

        /// <summary>
        /// Marked internal const so the attribute above and other code in this assembly can use it.
        /// </summary>
        internal const string ServiceRunnerName = "vista/in/2 Cache Writer";

        /// <summary>
        /// All dependencies except the change detector provider go straight to the base
        /// constructor. That constructor runs before this body, so Config is read only after it.
        /// </summary>
        public CacheWriter(IServiceJobContext jobContext, IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider,
            IHttpClientFactory httpClientFactory, ILogger logger, CancellationToken cancellationToken) :
            base(jobContext, httpClientFactory, logger, cancellationToken)
        {
            _dataObjectChangeDetectorProvider = dataObjectChangeDetectorProvider;

            // Twelve readers are registered, one for each property of CacheWriterConfig.Api. A
            // pointer whose Enable is false is still registered, with UploadObject = false.
            RegisterDataReader<BillOfMatsDataReader>("vista/in/2/bill_of_mats",
                new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.bill_of_mats?.Enable ?? false });
            // Several readers share the class name DataReader, so each is qualified by its
            // namespace segment; for example, location_groups.DataReader is the one that queries
            // INLG.
            RegisterDataReader<bill_of_mat_overs.DataReader>("vista/in/2/bill_of_mat_overs",
                new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.bill_of_mat_overs?.Enable ?? false });
            RegisterDataReader<company_parameters.DataReader>("vista/in/2/company_parameters",
                new CacheWriterObjectConfig {UploadObject = Config?.ApiConfig?.company_parameters?.Enable ?? false});
            RegisterDataReader<location_cat_over.DataReader>("vista/in/2/location_cat_over",
                new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.location_cat_over?.Enable ?? false });
            RegisterDataReader<location_co_cat_over.DataReader>("vista/in/2/location_co_cat_over",
                new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.location_co_cat_over?.Enable ?? false });
            RegisterDataReader<location_co_over.DataReader>("vista/in/2/location_co_over",
                new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.location_co_over?.Enable ?? false });
            RegisterDataReader<location_groups.DataReader>("vista/in/2/location_groups",
                new CacheWriterObjectConfig {UploadObject = Config?.ApiConfig?.location_groups?.Enable ?? false});
            RegisterDataReader<LocationMatDataReader>("vista/in/2/location_mats",
                new CacheWriterObjectConfig {UploadObject = Config?.ApiConfig?.location_mats?.Enable ?? false});
            RegisterDataReader<locations.DataReader>("vista/in/2/locations",
                new CacheWriterObjectConfig {UploadObject = Config?.ApiConfig?.locations?.Enable ?? false});
            RegisterDataReader<TransferBatchesDataReader>("vista/in/2/transfer_batches",
                new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.transfer_batches?.Enable ?? false });
            RegisterDataReader<AdjBatchesDataReader>("vista/in/2/adj_batches",
                new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.adj_batches?.Enable ?? false });
            RegisterDataReader<AdjBatchEntriesDataReader>("vista/in/2/adj_batch_entries",
                new CacheWriterObjectConfig { UploadObject = Config?.ApiConfig?.adj_batch_entries?.Enable ?? false });
        }

        /// <summary>
        /// Overrides the base hook with a pointer such as vista/in/2/locations and returns whatever
        /// the provider gives for it, with no caching or null check in between.
        /// </summary>
        protected override IObjectChangeDetector GetChangeDetector(string dataObjectPointer)
        {
            return _dataObjectChangeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
        }
    }
}
