/*
 * Registers the Sage 300 attachment library's services with Autofac and the Microsoft service
 * collection for a service job. It reads the Sage 300 system config from the job context, sets up
 * the explorer HTTP client and the token login details, and registers the database, validation,
 * file, mapping and AP messaging services. It then uses the running service's name to choose which
 * data objects get SQLite change detection. Every key property named in those choices must be
 * present on each object, since KeyResolver throws on a missing one.
 */
using Autofac;
using PriviNia.Core.ApiClient;
using PriviNia.Core.Plugins;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using PriviNia.Core.Tools.TokenApiClient;
using Microsoft.Extensions.DependencyInjection;
using Velrilin.Attachments.JsonUtilities;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.invoices;
using Velrilin.Attachments.Sage300.SystemInterfaces.ap._1.posted_invoices;
using System;
using AutoMapper;
using PriviNia.Core;
using PriviNia.Partners.Sage300Cre.XmlMessagingApi;
using Velrilin.Attachments.Sage300.DataAccess;
using Velrilin.Attachments.Sage300.Services;
using Velrilin.Attachments.Sage300.SystemInterfaces.pr._1.employee_taxes;
using Velrilin.Attachments.Sage300.Validations;
using Velrilin.Core;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Sage300
{
    public class Sage300AttachmentLibraryStartup : IPartnerLibraryStartupWithMicrosoftDI
    {
        public async Task ConfigureServicesAsync(ContainerBuilder containerBuilder, IServiceCollection serviceCollection, IServiceJobContext serviceJobContext)
        {

            // Any missing link in the chain yields null, and then the explorer client gets no base
            // address.
            var sage300SystemConfig = serviceJobContext?.JobSystemConfigurationProvider?.ConfigurationAs<Sage300SystemConfig>();

            serviceCollection.AddHttpClient<IAppNetworkExplorerClient, AppNetworkExplorerClient>(c =>
            {
                if (sage300SystemConfig != null)
                    c.BaseAddress = new Uri(sage300SystemConfig.SystemInterfaceConfig?.BaseVelrilinUrl?.Replace("api2", "api").TrimEnd('/') + "/explorer/");
            });

            // Built on each resolve from the API communicator's settings: "portal" and "service"
            // become "partner" in the root URL, then "/api/token" is appended, so "portal.host/"
            // gives "partner.host/api/token".
            containerBuilder.Register<IdentityLoginInfo>(c =>
            {
                var api = c.Resolve<PriviNiaApiCommunicator>();
                return new IdentityLoginInfo()
                {
                    IdentityUrl = api.ApiConfig.RootUrl.Replace("portal", "partner").Replace("service", "partner").TrimEnd('/') + "/api/token",
                    Username = api.ApiConfig.Username,
                    Password = api.ApiConfig.Password
                };
            });

            // What the readers and handlers of the Sage 300 jobs take: the Sage 300 database (the
            // system config's ODBC connection string) with its tables as ISageData<T>, the lookups
            // the validators run there, the file API and disk for attachments, and the XML messaging
            // client that posts AP batches.
            containerBuilder.Register(c => new SageConnection(c.Resolve<Sage300SystemConfig>().ConnectionString, c.Resolve<IOrganizationContext>().GetOrganizationId()))
                .As<ISageConnection>();
            // Open generic: ISageData<T> for any T resolves to SageData<T>.
            containerBuilder.RegisterGeneric(typeof(SageData<>)).As(typeof(ISageData<>));
            containerBuilder.RegisterType<SageDataValidator>().As<ISageDataValidator>();
            // Every class in this assembly that closes SageValidator<> is registered as its own
            // type, so it is resolved by its concrete class.
            containerBuilder.RegisterAssemblyTypes(typeof(Sage300AttachmentLibraryStartup).Assembly)
                .Where(t => t.IsClosedTypeOf(typeof(SageValidator<>))).AsSelf();
            containerBuilder.RegisterType<EmployeeTaxUtils>().As<IEmployeeTaxUtils>();
            containerBuilder.RegisterType<FileApiDataAccess>().As<IFileApiDataAccess>();
            containerBuilder.RegisterType<FileWrapper>().As<IFileWrapper>();
            // These read Sage300SystemConfig from the container at resolve time, not the local
            // sage300SystemConfig read above.
            containerBuilder.Register(c => new Sage300ApOdbcAccessor(c.Resolve<Sage300SystemConfig>().ConnectionString)).As<ISage300ApOdbcAccessor>();
            containerBuilder.Register(c => new Sage300CreMessagingClient(c.Resolve<Sage300SystemConfig>().Sage300XmlApiConfig)).As<ISage300CreMessagingClient>();
            // One mapper instance serves every resolution.
            containerBuilder.RegisterInstance(ModelMapper.GetMapper()).As<IMapper>();
            containerBuilder.RegisterType<AccountsPayableService>().As<IAccountsPayableService>();

            // The jobs that detect changes themselves get the change detectors of their data
            // objects.
            switch (serviceJobContext?.ServiceContext?.GetService()?.ServiceName)
            {
                case CacheWriters.Sage300CacheWriter.ServiceRunnerName:
                    containerBuilder.AddDataObjectSqliteChangeDetectorV2(ConfigureSage300Stage);
                    break;
                // The action processors are matched on literal names, so a renamed service gets no
                // change detector.
                case "sage300/jc/1 Action Processor":
                    containerBuilder.AddDataObjectSqliteChangeDetectorV2(ConfigureSage300SIStage);
                    break;
                case "sage300/ap/1 Action Processor":
                    containerBuilder.AddDataObjectSqliteChangeDetectorV2(ConfigureSage300SIStagePostedInvoices);
                    break;
            }

            // Each data object path gets a key name and the ordered properties that form its key
            // values, e.g. an invoice row gives ("invoice", [Invoice, Vendor]). The standard and
            // job cost codes share the name "costcode" but use different properties, while
            // commitments and their headers share "commitment" on the same property.
            static void ConfigureSage300Stage(DataObjectSqliteChangeDetectorProviderOptionsV2 config)
            {
                config.ForDataObjectAt("sage300/jc/1/jobs")
                    .UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "job", "Job"));

                config.ForDataObjectAt("sage300/jc/1/standard_cost_codes")
                    .UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "costcode", "Cost_Code"));

                config.ForDataObjectAt("sage300/jc/1/cost_codes")
                    .UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "costcode", "Cost_Code", "Job", "Extra"));

                config.ForDataObjectAt("sage300/jc/1/extras_sub_jobs")
                    .UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "extrassubjob", "Job", "Extra"));

                config.ForDataObjectAt("sage300/jc/1/commitments")
                    .UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "commitment", "Commitment"));

                config.ForDataObjectAt("sage300/jc/1/commitments_headers")
                    .UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "commitment", "Commitment"));

                config.ForDataObjectAt("sage300/ap/1/invoice_batches")
                    .UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "batch", "Application_of_Origin", "Batch"));//Application_of_origin, batch

                config.ForDataObjectAt("sage300/ap/1/invoices")
                    .UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "invoice", "Invoice", "Vendor"));

                config.ForDataObjectAt("sage300/ap/1/payments")
                    .UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "invoicepayment", "Vendor", "Invoice", "Payment_ID"));

                // Line items extend the payment key properties with Dist_Seq, under a key name of
                // their own.
                config.ForDataObjectAt("sage300/ap/1/payment_line_items")
                    .UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "invoicelineitem", "Vendor", "Invoice", "Payment_ID", "Dist_Seq"));

                // JObject matches property names case-sensitively, so rows must carry a lowercase
                // "id".
                config.ForDataObjectAt("sage300/ap/1/accounting_periods")
                    .UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "id", "id"));

                config.ForDataObjectAt("sage300/ap/1/vendors")
                    .UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "vendor", "Vendor"));

            }

            // Rows at this path must carry a __naturalKey property, which alone forms the key.
            static void ConfigureSage300SIStage(DataObjectSqliteChangeDetectorProviderOptionsV2 config)
            {
                config.ForDataObjectAt("sage300/jc/1/jct_current_transact")
                .UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "natural", "__naturalKey"));

            }

            // Posted invoices take their key properties from
            // PostedInvoiceDataReader.PRIMARY_KEY_COLUMNS, passed as the params array, so that
            // list sets the order of the key values.
            static void ConfigureSage300SIStagePostedInvoices(DataObjectSqliteChangeDetectorProviderOptionsV2 config)
            {
                // contribute a cache writer to keep our copy of the system interface in sync
                config.ForDataObjectAt("sage300/ap/1/posted_invoices")
					.UseKeyResolver(x => CacheWriterExtensions.KeyResolver(x, "invoice", PostedInvoiceDataReader.PRIMARY_KEY_COLUMNS));

            }
        }
    }
}
