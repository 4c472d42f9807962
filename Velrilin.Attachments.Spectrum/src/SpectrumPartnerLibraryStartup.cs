/*
 * Registers the connector's services into both an Autofac ContainerBuilder and a Microsoft DI
 * IServiceCollection, so types resolved from either container find their dependencies.
 * ConfigureServicesAsync reads the system config and registers the auth settings chosen by the
 * connection definition key. It then adds HTTP clients with their message handlers, the action
 * handler clients, data readers and API clients. Only for the jc and po action processor services
 * does it also add a SQLite change detector, whose private key resolvers turn each JObject record
 * into a key name plus key values. RegisterConnectionTestHandler builds a smaller graph for
 * testing a connection, with an auth handler picked by the same key.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Autofac;
using PriviNia.Core.ApiClient;
using PriviNia.Core.Plugins;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using PriviNia.Core.Tools.TokenApiClient;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Attachments.Spectrum.Api.Authentication;
using Velrilin.Attachments.Spectrum.Api.Handlers;
using Velrilin.Attachments.Spectrum.Api.IC.Inventory;
using Velrilin.Attachments.Spectrum.Api.PO.V1.PurchaseOrder;
using Velrilin.Attachments.Spectrum.Api.PR.V1.Employees;
using Velrilin.Attachments.Spectrum.Api.PR.V1.PreTimeCards;
using Velrilin.Attachments.Spectrum.Api.PR.V1.Supervisors;
using Velrilin.Attachments.Spectrum.Api.PR.V1.Unions;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.Connections;
using Velrilin.Attachments.Spectrum.SystemInterfaces.ic._1.inv_transactions;
using Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.employees;
using Velrilin.Attachments.Spectrum.SystemInterfaces.pr._1.Unions;
using Velrilin.Core;
using Velrilin.Attachments.Spectrum.SystemInterfaces.po._1;
using Velrilin.Attachments.Spectrum.Api.AR.V1.Contracts;
using Velrilin.Attachments.Spectrum.SystemInterfaces.hr._1.employee_insurance;

namespace Velrilin.Attachments.Spectrum;

/// <summary>
/// Implements both the job-startup and the connection-test registration contracts; it holds no
/// fields, so each call registers everything afresh.
/// </summary>
public class SpectrumPartnerLibraryStartup : IPartnerLibraryStartupWithMicrosoftDI, IConfigureConnectorApiClient
{
    public Task ConfigureServicesAsync(ContainerBuilder containerBuilder, IServiceCollection serviceCollection, IServiceJobContext serviceJobContext)
    {
        // Globally enable Tls1.1 and Tls1.2, see: https://stackoverflow.com/questions/13073709/making-net-service-calls-using-tls-1-1-and-tls-1-2/13439300#13439300
        ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

        // Support creating a IdentityLoginInfo so users can use API as application-to-application auth
        containerBuilder.Register(c =>
        {
            // Registered as a delegate, so the URL is rebuilt from the communicator's config on
            // each resolve. Replace swaps every occurrence of portal or service anywhere in the
            // root, not only in the host: my-portal/ becomes my-partner/, loses its trailing
            // slash, and ends as my-partner/api/token.
            var priviniaApiClient = c.Resolve<PriviNiaApiCommunicator>();
            var identityLoginInfo = new IdentityLoginInfo
            {
                IdentityUrl = priviniaApiClient.ApiConfig.RootUrl.Replace("portal", "partner").Replace("service", "partner").TrimEnd('/') + "/api/token",
                Username = priviniaApiClient.ApiConfig.Username,
                Password = priviniaApiClient.ApiConfig.Password
            };
            return identityLoginInfo;
        }).AsSelf();

        // Base Address is get from API definition for further registrations
        var systemConfig = serviceJobContext.JobSystemConfigurationProvider.ConfigurationAs<SpectrumSystemConfig>();

        // With no connection provider, neither auth settings nor IConnectionMapper are registered,
        // but all later registrations still run.
        var jobConnectionConfigurationProvider = serviceJobContext.JobConnectionConfigurationProvider;
        if(jobConnectionConfigurationProvider != null)
        {
            var connectionDefinitionKey = jobConnectionConfigurationProvider.ConnectionDefinitionKey;
            // The key picks which settings type is deserialized, and the same instance goes into
            // both containers so consumers in either can take it; any other key throws and aborts
            // startup.
            switch (connectionDefinitionKey)
            {
                case "basicAuthentication":
                    {
                        var basic = jobConnectionConfigurationProvider.ConfigurationAs<BasicAuthentication>();
                        containerBuilder.RegisterInstance(basic).AsSelf();
                        serviceCollection.AddSingleton(basic);
                        break;
                    }
                case "enhancedAuthentication":
                    {
                        var oAuth2ClientCredentials = jobConnectionConfigurationProvider.ConfigurationAs<EnhancedAuthentication>();
                        containerBuilder.RegisterInstance(oAuth2ClientCredentials).AsSelf();
                        serviceCollection.AddSingleton(oAuth2ClientCredentials);
                        break;
                    }
                default:
                    {
                        throw new Exception($"Unable to find services for definition key {connectionDefinitionKey}");
                    }
            }
            containerBuilder.RegisterType<ConnectionMapper>().As<IConnectionMapper>();
        }
        // The same systemConfig instance is also captured by the HttpClient configuration lambdas
        // below, which run only when a client is created, not here.
        containerBuilder.RegisterInstance(systemConfig).AsSelf();

        // Handlers added first sit outermost, so IdentityJwtHandler sees each call once and
        // RequestRetryHandler repeats the send inside it. The base address comes from
        // BaseVelrilinUrl: api2 becomes api wherever it appears, trailing slashes are dropped and
        // /explorer/ is appended, so x/api2/ gives x/api/explorer/.
        serviceCollection.AddHttpClient<IAppNetworkExplorerClient, AppNetworkExplorerClient>(c =>
        {
            // When systemConfig is null the client is left without a BaseAddress.
            if(systemConfig != null)
            {
                c.BaseAddress = new Uri(systemConfig.SystemInterfaceConfig?.BaseVelrilinUrl?.Replace("api2", "api").TrimEnd('/') + "/explorer/");
            }
        })
        .AddHttpMessageHandler<IdentityJwtHandler>()
        .AddHttpMessageHandler<RequestRetryHandler>();

        // Each action handler client can be resolved through any of the interfaces it implements.
        containerBuilder.RegisterType<SystemInterfaces.ar._1.ArActionHandlerClient>().AsImplementedInterfaces();
        containerBuilder.RegisterType<SystemInterfaces.ap._1.ApActionHandlerClient>().AsImplementedInterfaces();
        containerBuilder.RegisterType<SystemInterfaces.pr._1.ActionHandlerClient>().AsImplementedInterfaces();
        containerBuilder.RegisterType<SystemInterfaces.ic._1.IcActionHandlerClient>().AsImplementedInterfaces();
        containerBuilder.RegisterType<SystemInterfaces.jc._1.JcActionHandlerClient>().AsImplementedInterfaces();
        containerBuilder.RegisterType<SystemInterfaces.wo._1.WoActionHandlerClient>().AsImplementedInterfaces();
        containerBuilder.RegisterType<SystemInterfaces.ec._1.EcActionHandlerClient>().AsImplementedInterfaces();
        containerBuilder.RegisterType<SystemInterfaces.hr._1.employee_insurance.HrActionHandlerClient>().AsImplementedInterfaces();
        containerBuilder.RegisterType<EmployeesDataReader>().As<IEmployeeDataReader>();
        containerBuilder.RegisterType<UnionsDataReader>().As<IUnionDataReader>();
        containerBuilder.RegisterType<EmployeeInsuranceDataReader>().As<IEmployeeInsuranceDataReader>();

        // IHttpClientFactory needs a fresh handler instance for each pipeline it builds, so the
        // delegating handlers used by the clients stay transient.
        serviceCollection.AddTransient<RequestRetryHandler>();
        serviceCollection.AddTransient<IdentityJwtHandler>();

        // This named client has the retry handler but no auth handler. Its 500-second Timeout
        // bounds the whole call, retries included, because they run inside the pipeline.
        serviceCollection.AddHttpClient("SpectrumApi", x =>
        {
            x.BaseAddress = new Uri(systemConfig.ApiRootUrl);
            x.Timeout = TimeSpan.FromSeconds(500);
        })
        .AddHttpMessageHandler<RequestRetryHandler>();

        // The resolver is one shared instance; the readers and API clients below are created anew
        // on each resolve.
        serviceCollection.AddSingleton<IApiClientResolver, ApiClientResolver>();
        serviceCollection.AddTransient<IPurchaseOrderDataReader, PurchaseOrderDataReader>();
        serviceCollection.AddTransient<IInventoryTransactionsDataReader, InventoryTransactionsDataReader>();
        serviceCollection.AddTransient<PurchaseOrderHeaderApiClient>();
        serviceCollection.AddTransient<PurchaseOrdersBatchApiClient>();
        serviceCollection.AddTransient<Api.AR.V1.Invoices.InvoiceMultiLineApiClient>();
        serviceCollection.AddTransient<ScheduleOfValuesApiClient>();
        serviceCollection.AddTransient<InventoryApiClient>();
        serviceCollection.AddTransient<Api.AP.V1.Invoices.InvoiceMultiLineApiClient>();        
        serviceCollection.AddTransient<PreTimeCardsApiClient>();
        serviceCollection.AddTransient<EmployeesReqApiClient>();
        serviceCollection.AddTransient<SupervisorsApiClient>();
        serviceCollection.AddTransient<TokenApiClient>();
        serviceCollection.AddTransient<SystemConfigurationApiClient>();
        serviceCollection.AddTransient<RotateSecretApiClient>();
        serviceCollection.AddTransient<UnionsApiClient>();
        serviceCollection.AddTransient<OAuthClientSecretApiClient>();

        // An exact, case-sensitive name match covers both the cloud and connector-app variants of
        // the jc action processor; other services get no change detector here.
        if (serviceJobContext.ServiceContext.GetService().ServiceName == "spectrum/jc/1 Action Processor - Connector App" ||
            serviceJobContext.ServiceContext.GetService().ServiceName == "spectrum/jc/1 Action Processor")
        {
            containerBuilder.AddDataObjectSqliteChangeDetectorV2(config =>
            {
                // Every data object path without its own resolver falls back to
                // DefaultKeyResolver.
                config.DefaultKeyResolver = DefaultKeyResolver;
                // path
                config.ForDataObjectAt("spectrum/jc/1/transaction_history").UseKeyResolver(TransactionHistoryKeyResolver);
                config.ForDataObjectAt("spectrum/jc/1/cost_phase_periods").UseKeyResolver(CostPhasePeriodsKeyResolver);
                config.ForDataObjectAt("spectrum/jc/1/job_phases").UseKeyResolver(JobPhasesKeyResolver);
            });
        }

        // Same pattern for the po action processors, where only po_headers overrides the default
        // key.
        if (serviceJobContext.ServiceContext.GetService().ServiceName == "spectrum/po/1 Action Processor - Connector App" ||
            serviceJobContext.ServiceContext.GetService().ServiceName == "spectrum/po/1 Action Processor")
        {
            containerBuilder.AddDataObjectSqliteChangeDetectorV2(config =>
            {
                config.DefaultKeyResolver = DefaultKeyResolver;
                // path
                config.ForDataObjectAt("spectrum/po/1/po_headers").UseKeyResolver(PurchaseOrderHeadersResolver);
            });
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Used for connection tests. ConnectionApiClient takes its base address from the connection
    /// settings' ApiRootUrl, not from the system config. In both branches the auth handler is outer
    /// and the retry handler inner, so retries resend without passing back through auth.
    /// </summary>
    public Task RegisterConnectionTestHandler(ContainerBuilder containerBuilder, IServiceCollection serviceCollection, IConfigurableConnection jobConnectionConfigurationProvider)
    {
        // Base Address is get from API definition for further registrations
        var connectionDefinitionKey = jobConnectionConfigurationProvider.ConnectionDefinitionKey;
        // need to expose a transient request retry handler
        serviceCollection.AddTransient<RequestRetryHandler>();

        // Unknown keys throw before the test handler is registered.
        switch (connectionDefinitionKey)
        {
            case "basicAuthentication":
                {
                    var basic = jobConnectionConfigurationProvider.ConfigurationAs<BasicAuthentication>();
                    containerBuilder.RegisterInstance(basic).AsSelf();
                    serviceCollection.AddSingleton(basic);
                    serviceCollection.AddTransient<BasicAuthHandler>();
                    serviceCollection.AddHttpClient<IConnectionApiClient, ConnectionApiClient>(c =>
                    {
                        c.BaseAddress = new Uri(basic.ApiRootUrl);
                    }).AddHttpMessageHandler<BasicAuthHandler>().AddHttpMessageHandler<RequestRetryHandler>();

                    break;
                }
            case "enhancedAuthentication":
                {
                    var oAuth2ClientCredentials = jobConnectionConfigurationProvider.ConfigurationAs<EnhancedAuthentication>();
                    containerBuilder.RegisterInstance(oAuth2ClientCredentials).AsSelf();
                    serviceCollection.AddSingleton(oAuth2ClientCredentials);
                    serviceCollection.AddTransient<OAuth2ClientCredentialsHandler>();
                    serviceCollection.AddHttpClient<IConnectionApiClient, ConnectionApiClient>(c =>
                    {
                        c.BaseAddress = new Uri(oAuth2ClientCredentials.ApiRootUrl);
                    }).AddHttpMessageHandler<OAuth2ClientCredentialsHandler>().AddHttpMessageHandler<RequestRetryHandler>();

                    break;
                }
            default:
                {
                    throw new Exception($"Unable to find services for definition key {connectionDefinitionKey}");
                }
        }

        serviceCollection.AddSingleton<IConnectionTestHandler, ConnectionTestHandler>();
        return Task.CompletedTask;
    }

    /// <summary>
    /// Casts rather than converts, so the record must already be a JObject. Company 1 with PO 77
    /// gives ("natural", ["1","77"]); a missing property makes the indexer return null and ToString
    /// throw.
    /// </summary>
    private static (string keyName, string[] keyValues) PurchaseOrderHeadersResolver(object obj)
    {
        var jObject = (JObject)obj;
        return ("natural", new[] { jObject["Company_Code"].ToString(), jObject["PO_Number"].ToString() });
    }

    /// <summary>
    /// JObject.FromObject accepts any serializable object, unlike the casting resolvers; the single
    /// key value is __Aggregated_Id.
    /// </summary>
    private static (string keyName, string[] keyValues) TransactionHistoryKeyResolver(object obj)
    {
        var jObject = JObject.FromObject(obj);
        return ("aggregatedId", new[] { jObject["__Aggregated_Id"].ToString() });
    }
    /// <summary>
    /// Six-part natural key built from upper-case property names; the dates are included, so
    /// periods that differ only in their dates stay distinct.
    /// </summary>
    private static (string keyName, string[] keyValues) CostPhasePeriodsKeyResolver(object obj)
    {
        var jObject = JObject.FromObject(obj);
        return ("natural", new[]
        {
            jObject["COMPANY_CODE"].ToString(), jObject["JOB_NUMBER"].ToString(), jObject["PHASE_CODE"].ToString(), jObject["COST_TYPE"].ToString(), jObject["START_DATE"].ToString(), jObject["END_DATE"].ToString()
        });
    }

    /// <summary>
    /// Four-part natural key of company, job, phase and cost type; the cast means the record must
    /// be a JObject.
    /// </summary>
    private static (string keyName, string[] keyValues) JobPhasesKeyResolver(object obj)
    {
        var jObject = (JObject)obj;
        return ("natural", new[]
        {
            jObject["Company_Code"].ToString(), jObject["Job_Number"].ToString(), jObject["Phase_Code"].ToString(), jObject["Cost_Type"].ToString()
        });
    }

    /// <summary>
    /// Fallback key named "id", taken from the record's Id property; it also requires a JObject.
    /// </summary>
    private static (string keyName, string[] keyValues) DefaultKeyResolver(object obj)
    {
        var jObject = (JObject)obj;
        return ("id", new[] { jObject["Id"].ToString() });
    }
}
