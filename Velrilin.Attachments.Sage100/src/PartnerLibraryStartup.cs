/*
 * Configures the Autofac container for a service job. It reads Sage100SystemConfig from the job's
 * configuration JSON, adds a SQLite change detector when the running service is one of the listed
 * cache writers, and registers the Mbxml client, the validator, the document management service
 * and the data writers. The config and an AutoMapper IMapper are registered as single shared
 * instances. No asynchronous work is done, so a completed task is returned.
 */
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using PriviNia.Core.Plugins;
using PriviNia.Core.Plugins.ServiceRunner;
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.dm.v2.attachments;
using Velrilin.Attachments.Sage100.dm.v2.attachments.ActionHandlers;
using Velrilin.Attachments.Sage100.Mbxml;
using Velrilin.Attachments.Sage100.pm.v2.job_costs;
using Velrilin.Attachments.Sage100.SystemInterfaces.ap._2.invoices;
using Velrilin.Attachments.Sage100.SystemInterfaces.gl._2.ledger_balances;
using Newtonsoft.Json;
using Velrilin.Attachments.Sage100.Validation;
using PriviNia.Core.SystemInterface;
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;

namespace Velrilin.Attachments.Sage100
{
    public class PartnerLibraryStartup : IPartnerLibraryStartupWithMicrosoftDI
    {
        public Task ConfigureServicesAsync(ContainerBuilder containerBuilder, IServiceCollection serviceCollection, IServiceJobContext serviceJobContext)
        {
            Sage100SystemConfig systemConfig = JsonConvert.DeserializeObject<Sage100SystemConfig>(serviceJobContext.JobSystemConfigurationProvider.ConfigurationJson);
            PriviNia.Core.ApiSystemModels.Service service = serviceJobContext.ServiceContext.GetService();
            string[] sqliteChangeDetectorServices = new[]
            {
                "sage100/ap/2 Cache Writer",
                "sage100/dm/2 Cache Writer",
                "sage100/ar/2 Cache Writer",
                "sage100/pr/2 Cache Writer",
                "sage100/pm/2 Cache Writer",
                "sage100/em/2 Cache Writer",
            };
            // Service names must match exactly, case included; other services get no change
            // detector.
            if (sqliteChangeDetectorServices.Contains(service.ServiceName))
            {
                containerBuilder.AddDataObjectSqliteChangeDetector(config =>
                {
                    // Each cached object is keyed by its idnum field, e.g. {"idnum": 42} gives key
                    // name "idnum" with values ["42"]; objects must carry idnum, since it is read
                    // unconditionally.
                    config.DefaultKeyResolver = (obj) => ("idnum", new string[] { ((Newtonsoft.Json.Linq.JObject)obj)["idnum"].ToString() });
                });
            }

            //register services
            containerBuilder.RegisterType<MbxmlClient>().As<IMbxmlClient>().SingleInstance();
            // Writers are resolved through their interfaces and get a new instance per resolution,
            // unlike the single shared MbxmlClient.
            containerBuilder.RegisterType<JobCostsDataWriter>().AsImplementedInterfaces();
            containerBuilder.RegisterType<EntityValidator>().AsSelf().AsImplementedInterfaces();
            containerBuilder.RegisterType<DocumentManagementService>().AsImplementedInterfaces();
            containerBuilder.RegisterType<AttachmentsDataWriter>().AsImplementedInterfaces();
            containerBuilder.RegisterType<InvoicesDataWriter>().AsImplementedInterfaces();
            containerBuilder.RegisterType<LedgerBalancesDataWriter>().AsImplementedInterfaces();

            //register system config
            containerBuilder.RegisterInstance(systemConfig).AsSelf();

            // Automapper
            var mapper = ModelMapper.GetMapper();
            // The mapper is built once here and the same instance serves every resolution.
            containerBuilder.RegisterInstance<IMapper>(mapper).AsSelf().AsImplementedInterfaces();

            return Task.CompletedTask;
        }
    }
}
