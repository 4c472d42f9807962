/*
 * Registers a partner plugin's services into two containers at job start-up: an Autofac builder
 * and a Microsoft service collection. It registers identity login details, built from the existing
 * API communicator's configuration. It also registers a typed HTTP client for the explorer
 * endpoint. The client's base address comes from the job's system configuration, and its requests
 * pass through a JWT handler and then a retry handler. Last, by the running service's exact name,
 * it adds at most one SQLite change detector. That detector keys rows on KeyID by default, with
 * per-path resolvers (the static delegates at the bottom) that build keys from other fields.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Autofac;
using PriviNia.Core.Plugins;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using PriviNia.Core.Tools;
using PriviNia.Core.Tools.TokenApiClient;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Core;

namespace Velrilin.Attachments.Vista
{
    /// <summary>
    /// Holds no instance state. Each key resolver is a static expression-bodied property, so every
    /// access creates a new delegate that captures nothing.
    /// </summary>
    public class VistaPartnerLibraryStartup : IPartnerLibraryStartupWithMicrosoftDI
    {
        /// <summary>
        /// All work here is synchronous. Both containers resolve lazily, so the order of
        /// registration between them does not matter. The service-name checks decide which change
        /// detector, if any, is added.
        /// </summary>
        public Task ConfigureServicesAsync(Autofac.ContainerBuilder containerBuilder, IServiceCollection serviceCollection, IServiceJobContext serviceJobContext)
        {
            // Autofac's default lifetime is one instance per dependency, so this delegate runs on
            // every resolve of IdentityLoginInfo. It reads the communicator's ApiConfig at that
            // moment, not at registration time.
            containerBuilder.Register(c =>
            {
                var existingApiComm = c.Resolve<PriviNia.Core.ApiClient.PriviNiaApiCommunicator>();
                // The token URL is the API root with every "portal" and then every "service"
                // replaced by "partner", trailing slashes trimmed, and "/api/token" appended. For
                // example, a root whose host begins with portal. and ends in a slash becomes the
                // same URL with partner. in that place and exactly one slash before api/token.
                // Replace works on the whole string, so these words also change inside paths.
                // Username and password are copied as they are.
                return new IdentityLoginInfo()
                {
                    IdentityUrl = existingApiComm.ApiConfig.RootUrl.Replace("portal", "partner").Replace("service", "partner").TrimEnd('/') + "/api/token",
                    Username = existingApiComm.ApiConfig.Username,
                    Password = existingApiComm.ApiConfig.Password,
                };
            }).AsSelf();

            // This is read once here and captured by the client configuration lambda below. The
            // null-conditional operator gives null when the job has no configuration provider. A
            // null result from either source leaves the client without a BaseAddress, so it would
            // then need absolute request URIs.
            var systemConfig = serviceJobContext.JobSystemConfigurationProvider?.ConfigurationAs<ViewpointSystemConfig>();
            // Registers AppNetworkExplorerClient as a typed client. This lambda runs each time the
            // factory builds the client. Handlers are chained in the order they are added, so
            // IdentityJwtHandler is outermost and sees each request before RequestRetryHandler.
            // Any retries therefore happen inside the JWT handler.
            serviceCollection.AddHttpClient<IAppNetworkExplorerClient, AppNetworkExplorerClient>(c =>
            {
                if (systemConfig != null)
                {
                    // Every "api2" in the configured URL becomes "api", and trailing slashes are
                    // dropped. That way the suffix added below joins with exactly one slash.
                    string baseUrl = systemConfig.SystemInterfaceConfig?.BaseVelrilinUrl?.Replace("api2", "api").TrimEnd('/');
                    // The cloud host checked here gets the longer /appnetwork/explorer/ path, and
                    // any other host gets /explorer/. For example, a cloud base ending in /api2/
                    // ends up as .../api/appnetwork/explorer/. The closing slash matters because
                    // relative request URIs resolve against BaseAddress and would otherwise
                    // replace its last segment.
                    bool isCloud = baseUrl.Contains("velrilin.com");
                    if (isCloud) { baseUrl = $"{baseUrl}/appnetwork/explorer/"; }
                    else { baseUrl = $"{baseUrl}/explorer/"; }
                    c.BaseAddress = new Uri(baseUrl);
                }
            })
                .AddHttpMessageHandler<IdentityJwtHandler>()
                .AddHttpMessageHandler<RequestRetryHandler>();

            // Handlers named in AddHttpMessageHandler must also be registered in the service
            // collection. Registering them after AddHttpClient still works because the factory
            // resolves them only when it builds a handler pipeline. The transient lifetime gives
            // each pipeline its own instances.
            serviceCollection.AddTransient<RequestRetryHandler>();
            serviceCollection.AddTransient<IdentityJwtHandler>();

            // Each branch compares the running service's name exactly, case included. All the
            // names tested below are different, so at most one branch runs and at most one change
            // detector is added. A service whose name matches none gets no change detector from
            // this method.
            if (serviceJobContext.ServiceContext.GetService().ServiceName == "Viewpoint/ar/1 Cache Writer")
            {
                containerBuilder.AddDataObjectSqliteChangeDetectorV2(config =>
                {
                    // The default key is the KeyID field alone, under the provider label "keyid".
                    // For example, a row with KeyID 42 gives ("keyid", ["42"]), because
                    // JValue.ToString writes the bare value without quotes. The cast throws if the
                    // object is not a JObject. A missing KeyID makes the indexer return null, so
                    // the ToString call throws.
                    config.DefaultKeyResolver = obj => ("keyid", new[] { ((JObject)obj)["KeyID"].ToString() });
                }
                );
            }

            if (serviceJobContext.ServiceContext.GetService().ServiceName == "Viewpoint/sl/1 Cache Writer")
            {
                containerBuilder.AddDataObjectSqliteChangeDetectorV2(config =>
                {
                    config.DefaultKeyResolver = obj => ("keyid", new[] { ((JObject)obj)["KeyID"].ToString() });
                    // ForDataObjectAt overrides the key only for objects at that exact path. Every
                    // other path in this service keeps the KeyID default.
                    config.ForDataObjectAt("Viewpoint/sl/1/change_orders").UseKeyResolver(SL1ChangeOrdersKeyResolver);
                    config.ForDataObjectAt("Viewpoint/sl/1/compliances").UseKeyResolver(SL1CompliancesKeyResolver);
                }
                );
            }

            if (serviceJobContext.ServiceContext.GetService().ServiceName == "Viewpoint/pm/1 Cache Writer")
            {
                containerBuilder.AddDataObjectSqliteChangeDetectorV2(config =>
                {
                    config.DefaultKeyResolver = obj => ("keyid", new[] { ((JObject)obj)["KeyID"].ToString() });
                }
                );
            }

            // The Cache Writer and the Action Processor of the same module share one detector
            // configuration, so both produce the same keys for the same rows.
            if (serviceJobContext.ServiceContext.GetService().ServiceName == "vista/ap/2 Cache Writer" || serviceJobContext.ServiceContext.GetService().ServiceName == "vista/ap/2 Action Processor")
            {
                containerBuilder.AddDataObjectSqliteChangeDetectorV2(config =>
                {
                    config.DefaultKeyResolver = obj => ("keyid", new[] { ((JObject)obj)["KeyID"].ToString() });
                    // Batch entries are keyed by company, month, batch id and sequence, in that
                    // order. The month is read as a DateTime and written in the culture-invariant
                    // sortable "s" pattern (yyyy-MM-ddTHH:mm:ss). So the same month gives the same
                    // key text on any machine.
                    config.ForDataObjectAt("vista/ap/2/rel_ret_bat_entries").UseKeyResolver((obj) => ("natural", new[] { ((JObject)obj)["Co"].ToString(), ((JObject)obj)["Mth"].Value<DateTime>().ToString("s"), ((JObject)obj)["BatchId"].ToString(), ((JObject)obj)["BatchSeq"].ToString() }));
                    config.ForDataObjectAt("vista/ap/2/invoice_holds").UseKeyResolver(APInvoiceHoldsKeyResolver);
                }
                );
            }

            if (serviceJobContext.ServiceContext.GetService().ServiceName == "vista/em/2 Cache Writer")
            {
                containerBuilder.AddDataObjectSqliteChangeDetectorV2(config =>
                {
                    config.DefaultKeyResolver = obj => ("keyid", new[] { ((JObject)obj)["KeyID"].ToString() });
                    // Location transfers are keyed on their own LocationHistoryId field. The
                    // provider label is the field name itself, not "keyid".
                    config.ForDataObjectAt("vista/em/2/location_transfers").UseKeyResolver((obj) => ("LocationHistoryId", new[] { ((JObject)obj)["LocationHistoryId"].ToString() }));
                }
                );
            }

            if (serviceJobContext.ServiceContext.GetService().ServiceName == "vista/jc/2 Cache Writer" || serviceJobContext.ServiceContext.GetService().ServiceName == "vista/jc/2 Action Processor")
            {
                containerBuilder.AddDataObjectSqliteChangeDetectorV2(config =>
                {
                    config.DefaultKeyResolver = obj => ("keyid", new[] { ((JObject)obj)["KeyID"].ToString() });
                    // Projection notes keep the "keyid" provider but add a second value. See
                    // JCProjectionNotesKeyResolver below.
                    config.ForDataObjectAt("vista/jc/2/projection_notes").UseKeyResolver(JCProjectionNotesKeyResolver);
                }
                );
            }

            if (serviceJobContext.ServiceContext.GetService().ServiceName == "vista/pm/2 Cache Writer" || serviceJobContext.ServiceContext.GetService().ServiceName == "vista/pm/2 Action Processor")
            {
                containerBuilder.AddDataObjectSqliteChangeDetectorV2(config =>
                {
                    config.DefaultKeyResolver = obj => ("keyid", new[] { ((JObject)obj)["KeyID"].ToString() });
                }
                );
            }

            if (serviceJobContext.ServiceContext.GetService().ServiceName == "vista/gl/2 Cache Writer" || serviceJobContext.ServiceContext.GetService().ServiceName == "vista/gl/2 Action Processor")
            {
                containerBuilder.AddDataObjectSqliteChangeDetectorV2(config =>
                {
                    config.DefaultKeyResolver = obj => ("keyid", new[] { ((JObject)obj)["KeyID"].ToString() });
                    config.ForDataObjectAt("vista/gl/2/transactions").UseKeyResolver(GLTransactionsKeyResolver);
                }
                );
            }

            if (serviceJobContext.ServiceContext.GetService().ServiceName == "vista/sm/2 Cache Writer")
            {
                containerBuilder.AddDataObjectSqliteChangeDetectorV2(config =>
                {
                    config.DefaultKeyResolver = obj => ("keyid", new[] { ((JObject)obj)["KeyID"].ToString() });
                    // This service has the most overrides. The agreements, work order quotes and
                    // work orders paths use a single ID field. The other eight build natural keys
                    // that begin with SMCo.
                    config.ForDataObjectAt("vista/sm/2/agreements").UseKeyResolver(SmAgreementsKeyResolver);
                    config.ForDataObjectAt("vista/sm/2/work_order_quotes").UseKeyResolver(SmWorkOrderQuotesKeyResolver);
                    config.ForDataObjectAt("vista/sm/2/work_orders").UseKeyResolver(SmWorkOrderKeyResolver);
                    config.ForDataObjectAt("vista/sm/2/customers").UseKeyResolver(SmCustomersKeyResolver);
                    config.ForDataObjectAt("vista/sm/2/service_centers").UseKeyResolver(SmServiceCentersKeyResolver);
                    config.ForDataObjectAt("vista/sm/2/service_sites").UseKeyResolver(SmServiceSitesKeyResolver);
                    config.ForDataObjectAt("vista/sm/2/cost_types").UseKeyResolver(SmCostTypesKeyResolver);
                    config.ForDataObjectAt("vista/sm/2/invoice_headers").UseKeyResolver(SmInvoiceHeadersKeyResolver);
                    config.ForDataObjectAt("vista/sm/2/call_handlers").UseKeyResolver(SmCallHandlerKeyResolver);
                    config.ForDataObjectAt("vista/sm/2/ag_services").UseKeyResolver(SmAGServiceKeyResolver);
                    config.ForDataObjectAt("vista/sm/2/wo_trips").UseKeyResolver(SmWOTripsKeyResolver);
                }
                );
            }

            if (serviceJobContext.ServiceContext.GetService().ServiceName == "vista/po/2 Cache Writer" || serviceJobContext.ServiceContext.GetService().ServiceName == "vista/po/2 Action Processor")
            {
                containerBuilder.AddDataObjectSqliteChangeDetectorV2(config =>
                {
                    config.DefaultKeyResolver = obj => ("keyid", new[] { ((JObject)obj)["KeyID"].ToString() });
                }
                );
            }

            if (serviceJobContext.ServiceContext.GetService().ServiceName == "vista/pr/2 Cache Writer" || serviceJobContext.ServiceContext.GetService().ServiceName == "vista/pr/2 Action Processor")
            {
                containerBuilder.AddDataObjectSqliteChangeDetectorV2(config =>
                {
                    config.DefaultKeyResolver = obj => ("keyid", new[] { ((JObject)obj)["KeyID"].ToString() });
                    // Leave codes and employee leaves use natural keys built from PRCo and the
                    // leave fields, defined near the bottom.
                    config.ForDataObjectAt("pr/2/data/leave_codes").UseKeyResolver(PrLeaveCodesKeyResolver);
                    config.ForDataObjectAt("pr/2/data/employee_leaves").UseKeyResolver(PrEmployeeLeavesKeyResolver);
                }
                );
            }

            if (serviceJobContext.ServiceContext.GetService().ServiceName == "vista/in/2 Cache Writer")
            {
                containerBuilder.AddDataObjectSqliteChangeDetectorV2(config =>
                {
                    config.DefaultKeyResolver = obj => ("keyid", new[] { ((JObject)obj)["KeyID"].ToString() });
                }
                );
            }

            if (serviceJobContext.ServiceContext.GetService().ServiceName == "vista/hq/2 Cache Writer")
            {
                containerBuilder.AddDataObjectSqliteChangeDetectorV2(config =>
                {
                    config.DefaultKeyResolver = obj => ("keyid", new[] { ((JObject)obj)["KeyID"].ToString() });
                    // Contacts here use the same HQContactID value and "hqcontactid" label as
                    // HqContactKeyResolver. Countries use the label "natural" instead of the
                    // "countrycode" that HqCountryKeyResolver gives the same Country field, so the
                    // two services label equal values differently.
                    config.ForDataObjectAt("vista/hq/2/contacts").UseKeyResolver((obj) => ("hqcontactid", new[] { ((JObject)obj)["HQContactID"].ToString() }));
                    config.ForDataObjectAt("vista/hq/2/countries").UseKeyResolver((obj) => ("natural", new[] { ((JObject)obj)["Country"].ToString() }));
                }
                );
            }

            if (serviceJobContext.ServiceContext.GetService().ServiceName == "vista/ar/2 Cache Writer")
            {
                containerBuilder.AddDataObjectSqliteChangeDetectorV2(config =>
                {
                    config.DefaultKeyResolver = obj => ("keyid", new[] { ((JObject)obj)["KeyID"].ToString() });
                    // Follows the same pattern as the AP batch entries, with ARLine added as a
                    // fifth part. This way the separate lines of one batch entry get different
                    // keys.
                    config.ForDataObjectAt("vista/ar/2/batch_entry_lines").UseKeyResolver((obj) => ("natural", new[] { ((JObject)obj)["Co"].ToString(), ((JObject)obj)["Mth"].Value<DateTime>().ToString("s"), ((JObject)obj)["BatchId"].ToString(), ((JObject)obj)["BatchSeq"].ToString(), ((JObject)obj)["ARLine"].ToString() }));
                }
                );
            }

            if (serviceJobContext.ServiceContext.GetService().ServiceName == "vista/sl/2 Cache Writer" || serviceJobContext.ServiceContext.GetService().ServiceName == "vista/sl/2 Action Processor")
            {
                containerBuilder.AddDataObjectSqliteChangeDetectorV2(config =>
                {
                    config.DefaultKeyResolver = obj => ("keyid", new[] { ((JObject)obj)["KeyID"].ToString() });
                }
                );
            }

            if (serviceJobContext.ServiceContext.GetService().ServiceName == "vista/dm/2 Cache Writer" || serviceJobContext.ServiceContext.GetService().ServiceName == "vista/dm/2 Action Processor")
            {
                containerBuilder.AddDataObjectSqliteChangeDetectorV2(config =>
                {
                    config.DefaultKeyResolver = obj => ("keyid", new[] { ((JObject)obj)["KeyID"].ToString() });
                    // OnlyOneRow is the whole key for attachment options, so every row with the
                    // same value shares one key. Types and files are keyed on their own ID fields.
                    config.ForDataObjectAt("vista/dm/2/attachment_options").UseKeyResolver((obj) => ("natural", new[] { ((JObject)obj)["OnlyOneRow"].ToString() }));
                    config.ForDataObjectAt("vista/dm/2/attachment_types").UseKeyResolver((obj) => ("natural", new[] { ((JObject)obj)["AttachmentTypeID"].ToString() }));
                    config.ForDataObjectAt("vista/dm/2/attachment_files").UseKeyResolver((obj) => ("natural", new[] { ((JObject)obj)["AttachmentID"].ToString() }));
                }
                );
            }

            if (serviceJobContext.ServiceContext.GetService().ServiceName == "vista/hr/2 Cache Writer")
            {
                containerBuilder.AddDataObjectSqliteChangeDetectorV2(config =>
                {
                    config.DefaultKeyResolver = obj => ("keyid", new[] { ((JObject)obj)["KeyID"].ToString() });
                    config.ForDataObjectAt("hr/2/data/resources").UseKeyResolver(HrResourceMasterKeyResolver);
                    config.ForDataObjectAt("hr/2/data/codes").UseKeyResolver(HrCodesKeyResolver);
                    config.ForDataObjectAt("hr/2/data/position_codes").UseKeyResolver(HrPositionCodesKeyResolver);
                }
                );
            }

            if (serviceJobContext.ServiceContext.GetService().ServiceName == "vista/internal/2 Cache Writer")
            {
                containerBuilder.AddDataObjectSqliteChangeDetectorV2(config =>
                {
                    config.DefaultKeyResolver = obj => ("keyid", new[] { ((JObject)obj)["KeyID"].ToString() });
                    // Shared data types are keyed by the Datatype value alone.
                    config.ForDataObjectAt("vista/internal/2/dddtshared").UseKeyResolver((obj) => ("natural", new[] { ((JObject)obj)["Datatype"].ToString() }));
                }
                );
            }

            // This service's overrides cover version-1 paths from several modules, each with its
            // own resolver defined below. Any other path keys on KeyID.
            if (serviceJobContext.ServiceContext.GetService().ServiceName == "Viewpoint Cache Writer V2")
            {
                containerBuilder.AddDataObjectSqliteChangeDetectorV2(config =>
                {
                    config.DefaultKeyResolver = obj => ("keyid", new[] { ((JObject)obj)["KeyID"].ToString() });
                    config.ForDataObjectAt("Viewpoint/ciesub/1/costtocomplete").UseKeyResolver(CostToCompleteKeyResolver);
                    config.ForDataObjectAt("Viewpoint/em/1/cost_codes").UseKeyResolver(EmCostCodeKeyResolver);
                    config.ForDataObjectAt("Viewpoint/hq/1/contact").UseKeyResolver(HqContactKeyResolver);
                    config.ForDataObjectAt("Viewpoint/hq/1/country").UseKeyResolver(HqCountryKeyResolver);
                }
                );
            }

            if (serviceJobContext.ServiceContext.GetService().ServiceName == "vista/ms/2 Cache Writer" || serviceJobContext.ServiceContext.GetService().ServiceName == "vista/ms/2 Action Processor")
            {
                containerBuilder.AddDataObjectSqliteChangeDetectorV2(config =>
                {
                    config.DefaultKeyResolver = obj => ("keyid", new[] { ((JObject)obj)["KeyID"].ToString() });
                    // Quotes are keyed by MSCo, Quote and Seq. See MSQuoteKeyResolver.
                    config.ForDataObjectAt("ms/2/data/quotes").UseKeyResolver(MSQuoteKeyResolver);
                }
                );
            }

            if (serviceJobContext.ServiceContext.GetService().ServiceName == "vista/ud/2 Cache Writer" || serviceJobContext.ServiceContext.GetService().ServiceName == "vista/ud/2 Action Processor")
            {
                containerBuilder.AddDataObjectSqliteChangeDetectorV2(config =>
                {
                    config.DefaultKeyResolver = obj => ("keyid", new[] { ((JObject)obj)["KeyID"].ToString() });
                    // The key pairs __TableName with KeyID, so equal KeyIDs in different tables
                    // give different keys.
                    config.ForDataObjectAt("vista/ud/2/ud_table_data").UseKeyResolver(UdTableDataKeyResolver);
                }
                );
            }

            if (serviceJobContext.ServiceContext.GetService().ServiceName == "vista/pc/2 Cache Writer" || serviceJobContext.ServiceContext.GetService().ServiceName == "vista/pc/2 Action Processor")
            {
                containerBuilder.AddDataObjectSqliteChangeDetectorV2(config =>
                {
                    config.DefaultKeyResolver = obj => ("keyid", new[] { ((JObject)obj)["KeyID"].ToString() });
                    // DefaultKeyResolver builds exactly the same key as the default set on the
                    // line above, so potential projects are keyed as ("keyid", [KeyID]) either
                    // way.
                    config.ForDataObjectAt("vista/pc/2/potential_projects").UseKeyResolver(DefaultKeyResolver);
                }
                );
            }

            // Every registration above happened synchronously. The completed task only satisfies
            // the interface's asynchronous signature.
            return Task.CompletedTask;
        }

        /// <summary>
        /// Gives the same result as the inline default lambdas in every branch, as a reusable
        /// property. Only the pc branch uses it.
        /// </summary>
        private static Func<object, (string Provider, string[] Values)> DefaultKeyResolver => (obj) => ("keyid", new[] { ((JObject)obj)["KeyID"].ToString() });
        /// <summary>
        /// Keeps the "keyid" provider but adds __NoteKey as a second value, so several notes under
        /// one KeyID get separate keys. For example, KeyID 7 with note keys A and B gives ["7","A"]
        /// and ["7","B"]. The input must already be a JObject, and missing fields throw on
        /// ToString.
        /// </summary>
        private static Func<object, (string Provider, string[] Values)> JCProjectionNotesKeyResolver => (obj) =>
        {
            var data = (JObject)obj;
            return ("keyid", new[] { data["KeyID"].ToString(), data["__NoteKey"].ToString() });
        };
        /// <summary>
        /// Used only for the version-1 hq contact path in the combined cache writer. The key is the
        /// contact's HQContactID.
        /// </summary>
        private static Func<object, (string Provider, string[] Values)> HqContactKeyResolver => (obj) => ("hqcontactid", new[] { ((JObject)obj)["HQContactID"].ToString() });
        /// <summary>
        /// Same field as the vista hq/2 countries resolver, but under the "countrycode" label.
        /// </summary>
        private static Func<object, (string Provider, string[] Values)> HqCountryKeyResolver => (obj) => ("countrycode", new[] { ((JObject)obj)["Country"].ToString() });
        /// <summary>
        /// The order of values is part of the key: reordering the fields here would give existing
        /// rows new keys. Rows are identified by project company, project code and cost name.
        /// </summary>
        private static Func<object, (string Provider, string[] Values)> CostToCompleteKeyResolver => (obj) =>
        {
            var data = (JObject)obj;
            return ("natural", new[] { data["ProjectCompany"].ToString(), data["ProjectCode"].ToString(), data["CostName"].ToString() });
        };

        /// <summary>
        /// Equipment cost codes are keyed by group, then cost type, then cost code.
        /// </summary>
        private static Func<object, (string Provider, string[] Values)> EmCostCodeKeyResolver => (obj) =>
        {
            var data = (JObject)obj;
            return ("natural", new[] { data["EMGroup"].ToString(), data["CostType"].ToString(), data["CostCode"].ToString() });
        };

        /// <summary>
        /// Change orders are identified within a company and subcontract by the change order
        /// number.
        /// </summary>
        private static Func<object, (string Provider, string[] Values)> SL1ChangeOrdersKeyResolver => (obj) =>
        {
            var data = (JObject)obj;
            return ("natural", new[] { data["SLCo"].ToString(), data["SL"].ToString(), data["SLChangeOrder"].ToString() });
        };

        /// <summary>
        /// Compliance rows are identified by company, subcontract, compliance code and sequence.
        /// The sequence separates repeated codes on one subcontract.
        /// </summary>
        private static Func<object, (string Provider, string[] Values)> SL1CompliancesKeyResolver => (obj) =>
        {
            var data = (JObject)obj;
            return ("natural", new[] { data["SLCo"].ToString(), data["SL"].ToString(), data["CompCode"].ToString(), data["Seq"].ToString() });
        };

        /// <summary>
        /// These three are single-field ID keys. Two use the label "id", and work orders use
        /// "smworkorderid".
        /// </summary>
        private static Func<object, (string Provider, string[] Values)> SmAgreementsKeyResolver => (obj) => ("id", new[] { ((JObject)obj)["SMAgreementID"].ToString() });
        private static Func<object, (string Provider, string[] Values)> SmWorkOrderQuotesKeyResolver => (obj) => ("id", new[] { ((JObject)obj)["SMWorkOrderQuoteID"].ToString() });
        private static Func<object, (string Provider, string[] Values)> SmWorkOrderKeyResolver => (obj) => ("smworkorderid", new[] { ((JObject)obj)["SMWorkOrderID"].ToString() });

        /// <summary>
        /// JObject.FromObject converts its input through the Json.NET serializer, so this resolver
        /// and the ones like it accept objects that are not already JObjects. The cast-based
        /// resolvers throw on such objects. A missing field still gives a null token here, so
        /// ToString throws.
        /// </summary>
        private static Func<object, (string Provider, string[] Values)> SmCustomersKeyResolver => (obj) =>
        {
            var data = JObject.FromObject(obj);
            return ("natural", new[] { data["SMCo"].ToString(), data["CustGroup"].ToString(), data["Customer"].ToString() });
        };

        private static Func<object, (string Provider, string[] Values)> SmServiceCentersKeyResolver => (obj) =>
        {
            var data = JObject.FromObject(obj);
            return ("natural", new[] { data["SMCo"].ToString(), data["ServiceCenter"].ToString() });
        };

        private static Func<object, (string Provider, string[] Values)> SmServiceSitesKeyResolver => (obj) =>
        {
            var data = JObject.FromObject(obj);
            return ("natural", new[] { data["SMCo"].ToString(), data["ServiceSite"].ToString() });
        };

        private static Func<object, (string Provider, string[] Values)> SmCostTypesKeyResolver => (obj) =>
        {
            var data = JObject.FromObject(obj);
            // Cost types need both the type and its category, besides the company, to be distinct.
            return ("natural", new[] { data["SMCo"].ToString(), data["SMCostType"].ToString(), data["SMCostTypeCategory"].ToString() });
        };

        private static Func<object, (string Provider, string[] Values)> SmAGServiceKeyResolver => (obj) =>
        {
            var data = JObject.FromObject(obj);
            // Agreement services are identified by company, agreement, version and service.
            // Different versions of one agreement therefore give different keys.
            return ("natural", new[] { data["SMCo"].ToString(), data["Agreement"].ToString(), data["Version"].ToString(), data["Service"].ToString() });
        };

        private static Func<object, (string Provider, string[] Values)> SmWOTripsKeyResolver => (obj) =>
        {
            var data = JObject.FromObject(obj);
            // Trips are identified by work order, trip and assignment within an SM company.
            return ("natural", new[] { data["SMCo"].ToString(), data["WorkOrder"].ToString(), data["Trip"].ToString(), data["Assignment"].ToString() });
        };

        private static Func<object, (string Provider, string[] Values)> SmInvoiceHeadersKeyResolver => (obj) =>
        {
            var data = JObject.FromObject(obj);
            // Invoice headers combine customer group, bill-to AR customer and invoice number under
            // the SM company.
            return ("natural", new[] { data["SMCo"].ToString(), data["CustGroup"].ToString(), data["BillToARCustomer"].ToString(), data["InvoiceNumber"].ToString() });
        };

        private static Func<object, (string Provider, string[] Values)> SmCallHandlerKeyResolver => (obj) =>
        {
            var data = JObject.FromObject(obj);
            // Call handlers are keyed by company and call.
            return ("natural", new[] { data["SMCo"].ToString(), data["Call"].ToString() });
        };

        private static Func<object, (string Provider, string[] Values)> HrResourceMasterKeyResolver => (obj) =>
        {
            var data = JObject.FromObject(obj);
            // HR resources are keyed by HR company and HRRef.
            return ("natural", new[] { data["HRCo"].ToString(), data["HRRef"].ToString() });
        };

        private static Func<object, (string Provider, string[] Values)> HrCodesKeyResolver => (obj) =>
        {
            var data = JObject.FromObject(obj);
            // HR codes include Type as the last part, so the same Code under different types stays
            // distinct.
            return ("natural", new[] { data["HRCo"].ToString(), data["Code"].ToString(), data["Type"].ToString() });
        };

        private static Func<object, (string Provider, string[] Values)> UdTableDataKeyResolver => (obj) =>
        {
            var data = JObject.FromObject(obj);
            // Same composite as the ud/2 branch describes: the table name first, then KeyID.
            return ("natural", new[] { data["__TableName"].ToString(), data["KeyID"].ToString() });
        };
        private static Func<object, (string Provider, string[] Values)> HrPositionCodesKeyResolver => (obj) =>
        {
            var data = JObject.FromObject(obj);
            // Position codes are keyed by HR company and position code.
            return ("natural", new[] { data["HRCo"].ToString(), data["PositionCode"].ToString() });
        };

        private static Func<object, (string Provider, string[] Values)> PrLeaveCodesKeyResolver => (obj) =>
        {
            var data = JObject.FromObject(obj);
            // Leave codes are keyed by payroll company and leave code.
            return ("natural", new[] { data["PRCo"].ToString(), data["LeaveCode"].ToString() });
        };

        private static Func<object, (string Provider, string[] Values)> PrEmployeeLeavesKeyResolver => (obj) =>
        {
            var data = JObject.FromObject(obj);
            // Employee leaves add the employee between the company and the leave code.
            return ("natural", new[] { data["PRCo"].ToString(), data["Employee"].ToString(), data["LeaveCode"].ToString() });
        };

        private static Func<object, (string Provider, string[] Values)> GLTransactionsKeyResolver => (obj) =>
        {
            var data = JObject.FromObject(obj);
            // The month is formatted with the invariant "s" pattern, as in the batch-entry keys. A
            // Mth value that cannot be read as a DateTime throws here.
            return ("natural", new[] { data["GLCo"].ToString(), data["Mth"].Value<DateTime>().ToString("s"), data["GLTrans"].ToString() });
        };

        private static Func<object, (string Provider, string[] Values)> MSQuoteKeyResolver => (obj) =>
        {
            // Uses a direct cast again, so the input must already be a JObject or an
            // InvalidCastException is thrown.
            var data = (JObject)obj;
            return ("natural", new[] { data["MSCo"].ToString(), data["Quote"].ToString(), data["Seq"].ToString() });
        };

        private static Func<object, (string Provider, string[] Values)> APInvoiceHoldsKeyResolver => (obj) =>
        {
            var data = (JObject)obj;
            // This six-part key is the longest here. HoldCode comes last, so several holds on one
            // AP invoice line keep separate keys. The month uses the same "s" formatting as the
            // other month-based keys.
            return ("natural", new[] { data["APCo"].ToString(), data["Mth"].Value<DateTime>().ToString("s"), data["APTrans"].ToString(), data["APLine"].ToString(), data["APSeq"].ToString(), data["HoldCode"].ToString() });
        };
    }
}
