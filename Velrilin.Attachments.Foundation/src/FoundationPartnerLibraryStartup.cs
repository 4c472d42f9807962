using Autofac;
using PriviNia.Core.Partners;
using PriviNia.Core.Plugins;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Foundation.Clients;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Foundation
{
    public class FoundationPartnerLibraryStartup : IPartnerLibraryStartupWithMicrosoftDI
    {
        // START: must be updated
        private readonly string[] serviceNameListWithRowUniqueId = new[]
        {
            // AP
            "foundation/ap/1 Cache Writer",
            "foundation/ap/1 Action Processor",

            // JC
            "foundation/jc/1 Cache Writer",
            "foundation/jc/1 Action Processor",

            // GL
            "foundation/gl/1 Cache Writer",
            "foundation/gl/1 Action Processor",

            // PO
            "foundation/po/1 Cache Writer",
            "foundation/po/1 Action Processor"
        };
        // END


        public async Task ConfigureServicesAsync(ContainerBuilder containerBuilder, IServiceCollection serviceCollection, IServiceJobContext serviceJobContext)
        {

            var config = serviceJobContext.JobSystemConfigurationProvider.ConfigurationAs<FoundationSystemConfig>();
            // This registers one client per service job, bound to the configured connection
            // string.
            serviceCollection.AddSingleton<IFoundationClient>(new FoundationClient(config.ConnectionString));

            // Only the services listed here get the row_unique_id change detector. A new cache
            // writer or action processor must be added to the list, or it runs without this key
            // resolver.
            if (serviceNameListWithRowUniqueId.Contains(serviceJobContext.ServiceContext.GetService().ServiceName))
            {
                containerBuilder.AddDataObjectSqliteChangeDetectorV2(configuration =>
                {
                    // Detect changes in DataOject Objects based on row_unique_id 
                    // Note: This KeyResolver will only work when the Objects returned to the cache writer contains a row_unique_id property
                    // Or when PartnerLibraySatup is overritten by the partner plugin to provide it's own implentaion
                    configuration.DefaultKeyResolver = DefaultKeyResolver;
                });
            }
        }

        /// <summary>
        /// Every object given to the detector must be a JObject with a non-null row_unique_id, or
        /// an exception is thrown. A JSON null value still passes and becomes an empty string key.
        /// Typed models such as PendingPo fail here unless they have been converted to JObject.
        /// </summary>
        private static (string, string[]) DefaultKeyResolver(object obj)
        {
            var rowUniqueId = obj switch
            {
                JObject jObj when jObj["row_unique_id"] != null => jObj["row_unique_id"].ToString(),
                _ => throw new Exception("Invalid Action result. row_unique_id not found")
            };
            // The key name is fixed, so ids from different data objects are only unique within
            // each detector.
            return new("row_unique_id", new string[] { rowUniqueId });
        }
    }
}
