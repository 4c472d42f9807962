/*
 * Configures dependency injection for the Spectrum integration, using both an Autofac
 * ContainerBuilder and a Microsoft IServiceCollection. It registers identity login details derived
 * from the platform API client config, the job's system and optional connection configuration,
 * HTTP clients with their JWT and retry handlers, action handler clients, data readers and API
 * clients. For the two JC action processor services only, it also adds a SQLite change detector.
 * Its key resolvers turn each data object into a key kind plus ordered key parts, which are used
 * to match records between runs.
 */
using Autofac;
using PriviNia.Core.ApiClient;
using PriviNia.Core.Plugins;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using PriviNia.Core.Tools.TokenApiClient;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Attachments.Spectrum.Api.Handlers;
using Velrilin.Attachments.Spectrum.Api.PR.V1.Supervisors;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.SystemInterfaces._Shared;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ec._1;
using Velrilin.Attachments.Spectrum.SystemInterfaces.hr._1.employee_insurance;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ic._1;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ic._1.inv_transactions;
using Velrilin.Attachments.Spectrum.SystemInterfaces.jc._1;
using Velrilin.Attachments.Spectrum.SystemInterfaces.po._1;
using Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1;
using Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.employees;
using Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.Unions;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1;
using Velrilin.Attachments.Spectrum.SystemInterfaces.wo._1;
using Velrilin.Attachments.Spectrum.SystemInterfaces.wo._1.wo_sites;
using Velrilin.Core;
using System;
using System.Net;
using System.Threading.Tasks;
using PriviNia.Core.ConfigModels;
using Velrilin.Attachments.Spectrum.Api.AP.V1.Invoices;
using Velrilin.Attachments.Spectrum.Api.AR.V1.Contracts;
using Velrilin.Attachments.Spectrum.Api.AR.V1.Invoices;
using Velrilin.Attachments.Spectrum.Api.PO.V1.PurchaseOrder;
using Velrilin.Attachments.Spectrum.Api.PR.V1.Employees;
using Velrilin.Attachments.Spectrum.Api.PR.V1.PreTimeCards;
using Velrilin.Attachments.Spectrum.Api.Authentication;
using Velrilin.Attachments.Spectrum.Api.IC.Inventory;
using Velrilin.Attachments.Spectrum.Api.PR.V1.Unions;
using Velrilin.Attachments.Spectrum.Connections;

namespace Velrilin.Attachments.Spectrum
{
    public class SpectrumPartnerLibraryStartup : IPartnerLibraryStartupWithMicrosoftDI
    {
        public Task ConfigureServicesAsync(ContainerBuilder containerBuilder, IServiceCollection serviceCollection, IServiceJobContext serviceJobContext)
        {
            // Enable TLS 1.1 and 1.2 support for the ServicePointManager. CDP-1375
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            // Built when first resolved, from the platform API client's config. Every "portal" or
            // "service" in the root URL is replaced with "partner", trailing slashes are trimmed,
            // and "/api/token" is appended, so a root ending in "/portal/" yields one ending in
            // "/partner/api/token".
            containerBuilder.Register(c =>
            {
                var apiClient = c.Resolve<PriviNiaApiCommunicator>();
                return new IdentityLoginInfo
                {
                    IdentityUrl = apiClient.ApiConfig.RootUrl.Replace("portal", "partner").Replace("service", "partner").TrimEnd('/') + "/api/token",
                    Username = apiClient.ApiConfig.Username,
                    Password = apiClient.ApiConfig.Password
                };
            }).AsSelf();

            // The system config is read once here and captured by the HTTP client configuration
            // lambdas below.
            var systemConfig = serviceJobContext.JobSystemConfigurationProvider
                .ConfigurationAs<SpectrumSystemConfig>();
            containerBuilder.RegisterInstance(systemConfig).AsSelf();

            // Connection config is optional, so CustomAuth is registered only when the job has a
            // connection configuration provider.
            if (serviceJobContext.JobConnectionConfigurationProvider != null)
            {
                var customAuthConfig = serviceJobContext.JobConnectionConfigurationProvider
                    .ConfigurationAs<CustomAuth>();
                containerBuilder.RegisterInstance(customAuthConfig).AsSelf();
            }

            // The base address is the Velrilin base URL with "api2" replaced by "api", trailing
            // slashes removed and "/explorer/" appended, so a URL ending in ".../api2/" becomes
            // ".../api/explorer/". Requests pass through IdentityJwtHandler first and
            // RequestRetryHandler second, because the handler added first is the outermost.
            serviceCollection.AddHttpClient<IAppNetworkExplorerClient, AppNetworkExplorerClient>(c =>
            {
                // When the system config is null, the base address is left unset.
                if (systemConfig is not null)
                    c.BaseAddress = new Uri($"{systemConfig.SystemInterfaceConfig?.BaseVelrilinUrl?.Replace("api2", "api").TrimEnd('/')}/explorer/");
            })
            .AddHttpMessageHandler<IdentityJwtHandler>()
            .AddHttpMessageHandler<RequestRetryHandler>();

            // Action Handler Clients
            containerBuilder.RegisterType<ArActionHandlerClient>().AsImplementedInterfaces();
            containerBuilder.RegisterType<ApActionHandlerClient>().AsImplementedInterfaces();
            containerBuilder.RegisterType<ActionHandlerClient>().AsImplementedInterfaces();
            containerBuilder.RegisterType<IcActionHandlerClient>().AsImplementedInterfaces(); // CDP-1806
            containerBuilder.RegisterType<JcActionHandlerClient>().AsImplementedInterfaces(); // CDP-1670
            // Registered under every interface it implements, so it is resolved as
            // IWoActionHandlerClient.
            containerBuilder.RegisterType<WoActionHandlerClient>().AsImplementedInterfaces(); // CDP-1411
            containerBuilder.RegisterType<EcActionHandlerClient>().AsImplementedInterfaces(); // CDP-1806
            containerBuilder.RegisterType<HrActionHandlerClient>().AsImplementedInterfaces(); // CDP-1265

            // Data Readers
            containerBuilder.RegisterType<EmployeesDataReader>().As<IEmployeeDataReader>();
            // Unlike the action handler clients, each data reader is exposed only through the
            // single interface named here.
            containerBuilder.RegisterType<UnionsDataReader>().As<IUnionDataReader>();
            containerBuilder.RegisterType<EmployeeInsuranceDataReader>().As<IEmployeeInsuranceDataReader>(); // CDP-1265

            // Both delegating handlers are registered as transient services, because the HTTP
            // client factory resolves a fresh handler for each pipeline it builds. Placing these
            // registrations after the AddHttpClient calls still works, since handlers are resolved
            // only when a client is created.
            serviceCollection.AddTransient<RequestRetryHandler>();
            serviceCollection.AddTransient<IdentityJwtHandler>();

            // The named client "SpectrumApi" targets the configured Spectrum API root with a
            // 500-second timeout. It has retry handling but no JWT handler.
            serviceCollection.AddHttpClient("SpectrumApi").ConfigureHttpClient((x) =>
            {
                x.BaseAddress = new Uri(systemConfig.ApiRootUrl);
                x.Timeout = TimeSpan.FromSeconds(500);
            })
            .AddHttpMessageHandler<RequestRetryHandler>();


            // The resolver is a singleton, while the readers and API clients below are transient,
            // so each resolution of one of those yields a new instance.
            serviceCollection.AddSingleton<IApiClientResolver, ApiClientResolver>();
            serviceCollection.AddTransient<IPurchaseOrderDataReader, PurchaseOrderDataReader>();
            serviceCollection.AddTransient<IInventoryTransactionsDataReader, InventoryTransactionsDataReader>();
            serviceCollection.AddTransient<PurchaseOrderHeaderApiClient>();
            serviceCollection.AddTransient<PurchaseOrdersBatchApiClient>();
            serviceCollection.AddTransient<Velrilin.Attachments.Spectrum.Api.AR.V1.Invoices.InvoiceMultiLineApiClient>();
            serviceCollection.AddTransient<ScheduleOfValuesApiClient>();
            serviceCollection.AddTransient<InventoryApiClient>();
            serviceCollection.AddTransient<Velrilin.Attachments.Spectrum.Api.AP.V1.Invoices.InvoiceMultiLineApiClient>();
            serviceCollection.AddTransient<PreTimeCardsApiClient>();
            serviceCollection.AddTransient<EmployeesReqApiClient>();
            serviceCollection.AddTransient<SupervisorsApiClient>();
            serviceCollection.AddTransient<TokenApiClient>();
            serviceCollection.AddTransient<SystemConfigurationApiClient>();
            serviceCollection.AddTransient<RotateSecretApiClient>();
            serviceCollection.AddTransient<UnionsApiClient>();
            


            // JC is not usually stored in a local database.  Only phases are stored within the JC module for inventory.
            // Register the sqlite change detector to detect changes to JC documents for certain sub-documents (Transaction History, cost phase periods, job phases)
            // When the JC "connector app" is running, the JC's cache writer will watch for phase changes from AP, AR, etc that would then be reflected in JC.
            // Changes will cause a refresh request for the parent JC object (add, change, or delete).
            if (serviceJobContext.ServiceContext.GetService().ServiceName == "spectrum/jc/1 Action Processor" ||
                serviceJobContext.ServiceContext.GetService().ServiceName == "spectrum/jc/1 Action Processor - Connector App")
            {
                // Objects at paths without a resolver of their own fall back to
                // DefaultKeyResolver, which keys them by their Id field.
                containerBuilder.AddDataObjectSqliteChangeDetectorV2((config) =>
                {
                    config.DefaultKeyResolver = DefaultKeyResolver;
                    // Transaction history records are matched by aggregated id rather than by a
                    // natural key.
                    config.ForDataObjectAt("spectrum/jc/1/transaction_history").UseKeyResolver(TransactionHistoryKeyResolver);
                    config.ForDataObjectAt("spectrum/jc/1/cost_phase_periods").UseKeyResolver(CostPhasePeriodsKeyResolver);
                    // Job phases use a four-part natural key with mixed-case field names, unlike
                    // the upper-case names read for cost phase periods.
                    config.ForDataObjectAt("spectrum/jc/1/job_phases").UseKeyResolver(JobPhasesKeyResolver);
                });
            }
            // Nothing here awaits, so a completed task is returned.
            return Task.CompletedTask;
        }

        /// <summary>
        /// Converts the object through JObject.FromObject first, so it need not already be a
        /// JObject. A missing __Aggregated_Id property interpolates to an empty key part.
        /// </summary>
        private static (string, string[]) TransactionHistoryKeyResolver(object obj)
        {
            var jObject = JObject.FromObject(obj);
            return ("aggregatedId", new[] { $"{jObject["__Aggregated_Id"]}" });
        }

        /// <summary>
        /// Natural key of six parts in a fixed order: company, job, phase, cost type, start date
        /// and end date. For example, company 1, job 100, phase 01 and cost type L give
        /// ["1","100","01","L", start, end].
        /// </summary>
        private static (string, string[]) CostPhasePeriodsKeyResolver(object obj)
        {
            var jObject = JObject.FromObject(obj);
            return (
                "natural",
                new[]
                {
                    $"{jObject["COMPANY_CODE"]}",
                    $"{jObject["JOB_NUMBER"]}",
                    $"{jObject["PHASE_CODE"]}",
                    $"{jObject["COST_TYPE"]}",
                    $"{jObject["START_DATE"]}",
                    $"{jObject["END_DATE"]}"
                }
            );
        }

        /// <summary>
        /// Casts directly rather than converting, so the object must already be a JObject or an
        /// InvalidCastException is thrown.
        /// </summary>
        private static (string, string[]) JobPhasesKeyResolver(object obj)
        {
            var jObject = (JObject)obj;
            return (
                "natural",
                new[]
                {
                    $"{jObject["Company_Code"]}",
                    $"{jObject["Job_Number"]}",
                    $"{jObject["Phase_Code"]}",
                    $"{jObject["Cost_Type"]}"
                }
            );
        }

        /// <summary>
        /// Also casts directly to JObject, and yields key kind "id" with a single part taken from
        /// the Id field.
        /// </summary>
        private static (string, string[]) DefaultKeyResolver(object obj) => ("id", new[] { $"{((JObject)obj)["Id"]}" });

    }
}
