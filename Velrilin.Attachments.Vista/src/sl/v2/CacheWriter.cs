/*
 * Registers the data readers that the vista/sl/2 cache writer runs, and supplies its change
 * detection. The constructor registers nine readers, one per data object path. Each gets an
 * UploadObject flag from CacheWriterConfig that defaults to false when the section is missing. The
 * change_orders, compliances and subcontracts readers also receive MthClosed from the subcontracts
 * section, and change_orders gets BasedOnSubcontracts. GetChangeDetector answers the base class's
 * change-detection hook by handing each data object pointer to the injected
 * IDataObjectChangeDetectorProvider.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Dynamic;
using System.Threading;
using Autofac;
using GnetLogger;
using ChangeAndDeletionTooling;
using PriviNia.Core.SystemInterface;
using PriviNia.Core.Plugins.ServiceRunner;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.sl.v2.change_orders;
using Velrilin.Attachments.Vista.sl.v2.addons;
using Velrilin.Attachments.Vista.sl.v2.co_batches;
using Velrilin.Attachments.Vista.sl.v2.co_batch_entries;
using Velrilin.Attachments.Vista.sl.v2.company_parameters;
using Velrilin.Attachments.Vista.sl.v2.compliances;
using Velrilin.Attachments.Vista.sl.v2.sl_batch_entries;
using Velrilin.Attachments.Vista.sl.v2.sl_batches;
using Velrilin.Attachments.Vista.sl.v2.subcontracts;
using System.Net.Http;

namespace Velrilin.Attachments.Vista.sl.v2
{
    [ServiceRunner(
        serviceName: ServiceRunnerName,
        configSchemaType: typeof(CacheWriterConfig),
        systemSchemaType: typeof(ViewpointSystemConfig))]
    public class CacheWriter : CacheWriterServiceWithDiffySupportV2<CacheWriterConfig, ViewpointSystemConfig>
    {
        /// <summary>
        /// Stored by the constructor so GetChangeDetector can delegate to it. Being readonly, the
        /// provider cannot be swapped after construction.
        /// </summary>
        private readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;

        internal const string ServiceRunnerName = "vista/sl/2 Cache Writer";

        /// <summary>
        /// jobContext, httpClientFactory, logger and cancellationToken go to the base; only the
        /// change detector provider is kept here.
        /// </summary>
        public CacheWriter(
            IServiceJobContext jobContext,
            IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider,
            IHttpClientFactory httpClientFactory,
            ILogger logger,
            CancellationToken cancellationToken) : base(jobContext, httpClientFactory, logger, cancellationToken)
        {
            _dataObjectChangeDetectorProvider = dataObjectChangeDetectorProvider;

            {
                // Each registration sits in its own brace block, so every block can declare a
                // local named pluginname without a clash.
                var pluginname = $"vista/sl/2/addons";

                // The ?. chain gives false when ApiConfig or the addons section is null, so a
                // missing section registers the reader with UploadObject off.
                RegisterDataReader<addons.DataReader>(pluginname,
                    config: new()
                    {
                        UploadObject = Config.ApiConfig?.addons?.Enable ?? false
                    });
            }

            {
                var pluginname = $"vista/sl/2/change_orders";

                // MthClosed is taken from the subcontracts section, not change_orders, so one
                // setting feeds the change_orders, compliances and subcontracts readers. A missing
                // value becomes an empty string.
                RegisterDataReader<change_orders.DataReader>(pluginname,
                    config: new change_orders.DataReaderConfig
                    {
                        UploadObject = Config.ApiConfig?.change_orders?.Enable ?? false,
                        MthClosed = Config.ApiConfig?.subcontracts?.MthClosed ?? "",
                        BasedOnSubcontracts = Config.ApiConfig?.change_orders?.BasedOnSubcontracts ?? false,
                    });
            }

            {
                var pluginname = $"vista/sl/2/co_batches";

                RegisterDataReader<co_batches.DataReader>(pluginname,
                    new()
                    {
                        UploadObject = Config.ApiConfig?.co_batches?.Enable ?? false
                    });
            }

            {
                var pluginname = $"vista/sl/2/co_batch_entries";

                RegisterDataReader<co_batch_entries.DataReader>(pluginname,
                    new()
                    {
                        UploadObject = Config.ApiConfig?.co_batch_entries?.Enable ?? false
                    });
            }

            {
                var pluginname = $"vista/sl/2/company_parameters";

                RegisterDataReader<company_parameters.DataReader>(pluginname,
                    new()
                    {
                        UploadObject = Config.ApiConfig?.company_parameters?.Enable ?? false
                    });
            }

            {
                var pluginname = $"vista/sl/2/compliances";

                RegisterDataReader<compliances.DataReader>(pluginname,
                    config: new compliances.DataReaderConfig
                    {
                        UploadObject = Config.ApiConfig?.compliances?.Enable ?? false,
                        MthClosed = Config.ApiConfig?.subcontracts?.MthClosed ?? "",
                    });
            }

            {
                var pluginname = $"vista/sl/2/sl_batch_entries";

                RegisterDataReader<sl_batch_entries.DataReader>(pluginname,
                    new()
                    {
                        UploadObject = Config.ApiConfig?.sl_batch_entries?.Enable ?? false
                    });
            }

            {
                var pluginname = $"vista/sl/2/sl_batches";

                RegisterDataReader<sl_batches.DataReader>(pluginname,
                    new()
                    {
                        UploadObject = Config.ApiConfig?.sl_batches?.Enable ?? false
                    });
            }

            {
                var pluginname = $"vista/sl/2/subcontracts";

                RegisterDataReader<subcontracts.DataReader>(pluginname,
                    config: new subcontracts.DataReaderConfig
                    {
                        UploadObject = Config.ApiConfig?.subcontracts?.Enable ?? false,
                        MthClosed = Config.ApiConfig?.subcontracts?.MthClosed ?? "",
                    });
            }
        }

        /// <summary>
        /// Returns whatever detector the provider selects for the pointer; nothing is cached or
        /// checked here, so each call goes to the provider.
        /// </summary>
        protected override IObjectChangeDetector GetChangeDetector(string dataObjectPointer)
        {
            return _dataObjectChangeDetectorProvider
                .ProvideChangeDetector(dataObjectPointer);
        }

    }   

}
