/*
 * Exercises the Viewpoint connector's jobs, SQL generators, notification builder, Vista import
 * templates and one migration, with no cloud and no Vista server. ViewpointCloud answers the cloud
 * API in memory and records each path it is asked for. Container wires a runner the way the
 * connector does, with that handler behind the API communicator, so tests can check that nothing
 * reached the cloud. The generator tests build the Entity Framework models offline for SQL Server
 * 2008 and match fragments of the produced SQL. The template tests compare exact insert rows,
 * including under a culture that uses a comma as its decimal separator.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.SqlClient;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using GnetLogger;
using GnetLogger.Models;
using Newtonsoft.Json;
using PriviNia.Core;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiClient.Config_Models;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.Plugins;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Partners.Viewpoint;
using PriviNia.Partners.Viewpoint.ConfigModels;
using PriviNia.Partners.Viewpoint.DatabaseAccessors;
using PriviNia.Partners.Viewpoint.DatabaseAccessors.VPTemplates;
using PriviNia.Partners.Viewpoint.Models;
using PriviNia.Partners.Viewpoint.SqlGenerators;
using Xunit;

namespace PriviNia.Tests.ViewpointPart
{
    /// <summary>The cloud API: a token, and the organization's service configurations.</summary>
    public class ViewpointCloud : HttpMessageHandler
    {
        /// <summary>
        /// Holds every request path in arrival order; one test asserts that it stays empty when the
        /// jobs fail before any cloud call.
        /// </summary>
        public List<string> Paths { get; } = new List<string>();

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var path = request.RequestUri.PathAndQuery;
            Paths.Add(path);
            // The token check comes first, so a token request gets an access token whatever else
            // its path holds. Configuration requests get an empty list, and every other request
            // gets an empty object.
            var body = path.EndsWith("api/token") ? "{\"access_token\":\"t\"}" : path.Contains("ServiceConfigurations") ? "[]" : "{}";
            return Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent(body, System.Text.Encoding.UTF8, "application/json"), RequestMessage = request });
        }
    }

    public class ViewpointJobTests
    {
        /// <summary>A Vista database address where nothing listens, so a connection is refused at once.</summary>
        private const string NoVista = "Server=127.0.0.1,1;Database=Viewpoint;User ID=u;Password=p;Connect Timeout=3";

        private readonly ViewpointCloud _cloud = new ViewpointCloud();

        /// <summary>
        /// Organization 7 named Acme and service 3 are the values the real-time and notification
        /// tests expect back. The job configuration is carried as JSON text.
        /// </summary>
        private static ServiceConfigurationBase Configuration(string serviceName, object config) => new ServiceConfigurationBase
        {
            Organization = new Organization { Id = 7, OrganizationName = "Acme" },
            Organization_Id = 7,
            Service = new Service { Id = 3, ServiceName = serviceName },
            Configuration = JsonConvert.SerializeObject(config)
        };

        /// <summary>
        /// Every upload configuration points at NoVista, so a run fails at the Vista connection.
        /// The notifications opt in only to dealer mapping failures, which the dealer notification
        /// test relies on.
        /// </summary>
        private static ViewpointUploadConfig UploadConfig(bool realTime = false) => new ViewpointUploadConfig
        {
            DefaultCompany = 1,
            ViewPointDbConnectionString = NoVista,
            EnableRealTime = realTime,
            CustomerOptions = new CustomerOptions(), EmployeeOptions = new EmployeeOptions(), JobOptions = new JobOptions(),
            NotificationConfig = new ViewpointUploadNotificationConfig { IsActive = true, NotifyMeOf = new[] { "EquipmentDealerMappingFailures" } }
        };

        /// <summary>The job's container as the connector builds it: its registrations, then the library's startup.</summary>
        private IContainer Container(Type runnerType, ServiceConfigurationBase serviceConfiguration)
        {
            var builder = new ContainerBuilder();
            // Each container gets one Guid: the registration returns the same captured value on
            // every resolve.
            var jobId = Guid.NewGuid();
            builder.RegisterType(runnerType).As<IServiceRunner>().AsSelf();
            builder.RegisterInstance(new Logger(typeof(ViewpointJobTests))).As<ILogger>();
            builder.Register(c => jobId).As<Guid>();
            builder.RegisterInstance(serviceConfiguration).As<ServiceConfigurationBase>();
            // The communicator's HttpClient sends through _cloud, so every cloud call the job
            // makes lands in its Paths.
            builder.RegisterInstance(new PriviNiaApiCommunicator(new HttpClient(_cloud),
                new ApiCredentialsConfig { Username = "u", Password = "p", RootUrl = "http://cloud.test/" },
                new Logger(typeof(ViewpointJobTests)))).AsSelf().AsImplementedInterfaces();
            // The runner type must carry ServiceRunnerAttribute, otherwise attribute is null and
            // the next line throws. Its ConfigSchemaType decides which class the JSON
            // configuration is read into and under which type that object is registered.
            var attribute = runnerType.GetCustomAttribute<ServiceRunnerAttribute>();
            builder.RegisterInstance(serviceConfiguration.ConfigurationAs(attribute.ConfigSchemaType)).As(attribute.ConfigSchemaType);
            // Each startup class in the runner's assembly adds its registrations before Build.
            // Each is created through its parameterless constructor, and its task is waited on
            // synchronously.
            foreach (var startup in runnerType.Assembly.GetTypes().Where(t => typeof(IPartnerLibraryStartup).IsAssignableFrom(t)))
            {
                ((IPartnerLibraryStartup)Activator.CreateInstance(startup)).ConfigureServicesAsync(builder, null).Wait();
            }
            return builder.Build();
        }

        [Fact]
        public void Each_Viewpoint_job_is_found_by_name_and_resolves_from_its_job_container()
        {
            // The dictionary is keyed by service name, so two runners with the same name would
            // make ToDictionary throw.
            var jobs = typeof(ViewpointUploadRunner).Assembly.GetTypes()
                .Select(t => (Type: t, Attribute: t.GetCustomAttribute<ServiceRunnerAttribute>()))
                .Where(j => j.Attribute != null)
                .ToDictionary(j => j.Attribute.ServiceName, j => j.Type);

            Assert.Equal(new[] { "Viewpoint Download", "Viewpoint Synchronizer", "Viewpoint Upload" }, jobs.Keys.OrderBy(k => k));
            foreach (var job in jobs)
            {
                // Each job gets an empty JSON object as its configuration, which is enough to
                // resolve the runner without running it.
                using (var container = Container(job.Value, Configuration(job.Key, new { })))
                {
                    Assert.IsType(job.Value, container.Resolve<IServiceRunner>());
                }
            }
        }

        [Fact]
        public void Synchronizer_writes_jobs_as_cost_centers_numbered_by_company_and_guards_updates_of_others_records()
        {
            Database.SetInitializer<ViewpointContext>(null);
            Database.SetInitializer<AccountDbContext>(null);
            // The models are built for SQL Server 2008 without a server, then taken from EF's cache.
            var sqlServer = new DbProviderInfo("System.Data.SqlClient", "2008");
            new DbContextInfo(typeof(ViewpointContext), sqlServer).CreateInstance().Dispose();
            new DbContextInfo(typeof(AccountDbContext), sqlServer).CreateInstance().Dispose();

            // Default company 1 and the '_' separator decide the cost center number; 3 and 7
            // reappear in the SQL as the service and the organization.
            var generator = new JobToCostCenter(new ViewpointCompanyConfig { DefaultCompany = 1 }, "_", 3, 7, false, new AccountDbContext());
            var insert = generator.GenerateInsertSql();
            var update = generator.GenerateUpdateSql();

            // Worked case: JobCode ' 100 ' gives '100' in company 1 and '100_C2' in company 2, so
            // equal job codes of different companies stay apart.
            var number = "CASE WHEN ([source].[Company] = '1') THEN LTRIM(RTRIM([source].[JobCode]))" + Environment.NewLine +
                         "ELSE (((LTRIM(RTRIM([source].[JobCode])) + '_') + 'C') + CAST([source].[Company] AS NVARCHAR(max))) END";
            Assert.StartsWith("INSERT [ConformedDatabase].[dbo].[CostCenters]", insert);
            Assert.Contains("LEFT JOIN [ConformedDatabase].[dbo].[CostCenters] [destination] ON '7' = [destination].[Organization_Id] AND " + number + " = [destination].[Number]", insert);
            // Only source rows with no matching cost center, of organization 7 and with a job
            // code, are inserted.
            Assert.EndsWith("WHERE [destination].[Id] IS NULL AND" + Environment.NewLine + "[source].[OrganizationId] = 7 AND" + Environment.NewLine + "([source].[JobCode] IS NOT NULL)", insert);
            // The update condition opens with a clause that is never true, so a row is updated
            // only where its ModifiedSourceServiceId is '3', the service given to the generator.
            Assert.EndsWith("(0 = 1 OR ([destination].[ModifiedSourceServiceId] = '3'))", update);
        }

        [Fact]
        public async Task Upload_and_download_jobs_stop_at_the_Vista_connection_before_calling_the_cloud()
        {
            var upload = Configuration("Viewpoint Upload", UploadConfig());
            var download = Configuration("Viewpoint Download", new ViewpointDownloadConfig { ViewPointDbConnectionString = NoVista, DataSources = new List<ConfigDataSource>() });

            // Each runner resolves from its own container, and its RunAsync must fail with a
            // SqlException at the Vista connection, with the wait bounded by Connect Timeout=3.
            foreach (var (type, config) in new[] { (typeof(ViewpointUploadRunner), upload), (typeof(ViewpointDownloadRunner), download) })
            {
                using (var container = Container(type, config))
                {
                    await Assert.ThrowsAsync<SqlException>(() => container.Resolve<IServiceRunner>().RunAsync());
                }
            }
            // Both runs share _cloud, so an empty list shows that neither job called the cloud,
            // not even for a token.
            Assert.Empty(_cloud.Paths);
        }

        [Fact]
        public async Task Upload_runner_built_with_its_parts_runs_on_the_given_configuration()
        {
            // Built directly, with null for the three other constructor arguments, the runner
            // still fails at the NoVista connection taken from the configuration it was given.
            var runner = new ViewpointUploadRunner(null, Configuration("Viewpoint Upload", UploadConfig()), null, null, new Logger(typeof(ViewpointJobTests)));

            await Assert.ThrowsAsync<SqlException>(() => runner.RunAsync());
        }

        [Fact]
        public void Upload_runner_publishes_its_real_time_request_even_when_real_time_is_off()
        {
            var configuration = Configuration("Viewpoint Upload", UploadConfig(realTime: false));
            var runner = new ViewpointUploadRunner(null, configuration, null, null, new Logger(typeof(ViewpointJobTests)));
            RealTimeServiceEventArgs request = null;
            // The handler stores the event arguments. They are checked right after
            // SetUpRealTimeRunner returns, so the event is raised during that call.
            runner.RealTimeServiceRequestReceived += (sender, e) => request = e;

            runner.SetUpRealTimeRunner(configuration, false);

            Assert.Equal((false, 7, "Acme", 3), (request.enable, request.OrganizationId, request.OrganizationName, request.ServiceId));
            var uploader = Assert.IsType<ViewpointRealTimeUploader>(request.RecurringServiceRunner);
            // With real time off, the uploader is still handed over, but disabled.
            Assert.False(uploader.Enabled);
        }

        [Fact]
        public void Dealer_mapping_notification_lists_equipment_by_dealer_only_when_its_category_is_selected()
        {
            // The list runs opposite to the expected output, and the first code has a trailing
            // space, so the message shows both the order and the trimming.
            var equipment = new List<Equipment>
            {
                new Equipment { EquipmentCode = "EX-2 ", PurchasedFrom = "Zed Supply" },
                new Equipment { EquipmentCode = "EX-1", PurchasedFrom = "Acme Rentals" }
            };
            var notifier = new VpNotificationBuilder(7, 3, UploadConfig().NotificationConfig, new Logger(typeof(ViewpointJobTests)), null);
            // This builder is active but opted in only to project manager failures.
            var notOptedIn = new VpNotificationBuilder(7, 3, new ViewpointUploadNotificationConfig { IsActive = true, NotifyMeOf = new[] { "ProjectManagerMappingFailures" } }, new Logger(typeof(ViewpointJobTests)), null);

            var notification = notifier.NotifyFailedDealerMappings(equipment, null);

            Assert.Equal((7, 3), (notification.Organization_Id, notification.Service_Id));
            Assert.Contains("<li> Equipment code: 'EX-1' | Dealer: 'Acme Rentals' </li>" + Environment.NewLine + "<li> Equipment code: 'EX-2' | Dealer: 'Zed Supply' </li>", notification.Message);
            // Without the dealer opt-in the method returns null, not an empty notification.
            Assert.Null(notOptedIn.NotifyFailedDealerMappings(equipment, null));
        }

        [Fact]
        public void Download_insert_notification_reports_inserted_and_failed_invoices_of_each_kind()
        {
            // The builder opts in to AP and AR inserts, so both kinds appear in one compiled
            // message.
            var notifier = new VpNotificationBuilder(7, 3, new ViewpointDownloadNotificationConfig { IsActive = true, NotifyMeOf = new[] { "ApInserts", "ArInserts" } }, new Logger(typeof(ViewpointJobTests)), null);
            notifier.AppendTracking(new Tracking { ConformedRecordType = "ApInvoice", ImportedRecordId = "INV-1", HasAttachment = true, SuccessfullyAttached = true }, null);
            // HasAttachment is true while SuccessfullyAttached stays false, which produces the
            // attachment error line for INV-2.
            notifier.AppendTracking(new Tracking { ConformedRecordType = "ApInvoice", ImportedRecordId = "INV-2", HasAttachment = true }, null);
            // A failed insert of the AR bill type is counted and listed under AR Invoice together
            // with its text.
            notifier.AppendInsertResult("AR invoice 9 is missing a customer", ViewpointBillType.ARBH, false);

            var message = notifier.CompileInsertNotification(null).Message;

            Assert.Contains("1 AP Invoice records were successfully inserted", message);
            Assert.Contains("<li>INV-1</li>", message);
            Assert.Contains("<li>Error attaching document to ApInvoice record # INV-2.", message);
            Assert.Contains("1 AR Invoice records were NOT successfully inserted", message);
            Assert.Contains("<li>AR invoice 9 is missing a customer</li>", message);
        }

        [Fact]
        public void Unapproved_AP_invoice_import_row_quotes_its_text_and_adds_only_the_dates_it_has()
        {
            var invoice = new ViewpointApInvoice
            {
                Id = 12, company = 1, batchMonth = new DateTime(2024, 3, 1), VendorNumber = 55, VendorGroup = 2,
                Number = "O'Hara-1", Description = "Parts", Amount = 10.5m, InvoiceDate = new DateTime(2024, 3, 5)
            };

            // The second item is a string, not an invoice, and Single shows that it yields no row.
            var rows = new APUITemplate().GenerateInsertStringsAndModifiers(new List<object> { invoice, "not an invoice" }, "##ISVPTempTable", "O'Hara-1");

            // Column order: record type APUI, Id, company, batch month, vendor, the number with
            // its apostrophe doubled, description, amount, 'N', vendor group, and then Col8 for
            // the invoice date, added last because that date is set. Dates left null add no
            // column.
            Assert.Equal(
                "INSERT INTO ##ISVPTempTable (Col1, Col2, Col3, Col4, Col5, Col6, Col7, Col12, Col18, Col21, Col8) VALUES( " +
                $"'APUI',12,1,'{invoice.batchMonth.Value.ToShortDateString()}',55,'O''Hara-1','Parts',10.5,'N',2,'{invoice.InvoiceDate.Value.ToShortDateString()}')",
                Assert.Single(rows));
        }

        [Fact]
        public void Unapproved_AP_invoice_rows_write_amounts_with_a_period_under_a_comma_culture()
        {
            var invoice = new ViewpointApInvoice
            {
                Id = 12, company = 1, batchMonth = new DateTime(2024, 3, 1), VendorNumber = 55, VendorGroup = 2, Number = "A-1", Description = "Parts", Amount = 10.5m,
                InvoiceLines = { new ViewpointApInvoiceLine { LineType = "3", LineNumber = 1, Description = "Fuel", UnitOfMeasure = "LS", QuantityShipped = 1.5m, UnitPrice = 7m, ExtendedPrice = 10.5m } }
            };
            var culture = Thread.CurrentThread.CurrentCulture;
            // Under de-DE, 10.5 would print as 10,5 and split into two values of the
            // comma-separated list; the asserts require the period.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                Assert.Contains(",'Parts',10.5,'N',", Assert.Single(new APUITemplate().GenerateInsertStringsAndModifiers(new List<object> { invoice }, "##T", "A-1")));
                // The line row ends with unit of measure, quantity 1.5, unit price 7 and extended
                // price 10.5, each written with a period.
                Assert.Contains(",'LS',1.5,7,10.5,0,'N')", Assert.Single(new APULTemplate().GenerateInsertStringsAndModifiers(new List<object> { invoice }, "##T", "A-1")));
            }
            finally
            {
                // The culture is restored in finally so that later tests on this thread format as
                // before.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void Unapproved_AP_line_pay_types_follow_the_staged_order_of_item_then_expense_lines()
        {
            // The expense line (type 3, pay type 2) is listed before the item line (type 1, pay
            // type 1).
            var invoice = new ViewpointApInvoice
            {
                Id = 12, company = 1, Number = "A-1",
                InvoiceLines =
                {
                    new ViewpointApInvoiceLine { LineType = "3", LineNumber = 1, Description = "Fuel", UnitOfMeasure = "LS", PayType = 2 },
                    new ViewpointApInvoiceLine { LineType = "1", LineNumber = 2, Description = "Pipe", UnitOfMeasure = "EA", PayType = 1 }
                }
            };
            var template = new APULTemplate();

            template.GenerateInsertStringsAndModifiers(new List<object> { invoice }, "##T", "A-1");

            // Trace: the item line is staged first as sequence 1 with its pay type 1, and the
            // expense line second as sequence 2 with pay type 2. Each new value is the pay type as
            // text.
            Assert.Equal(new[] { (1, "1"), (2, "2") }, template.importModifiers.Select(m => (m.recordSequenceNumber, m.newValue)));
        }

        [Fact]
        public void Jobs_already_stored_get_no_customer_link_when_the_customer_columns_are_added()
        {
            var migration = new PriviNia.Partners.Viewpoint.Migrations.prod_002_PriviNiaViewpointData();
            // Up only records operations in the migration's non-public Operations list, read here
            // by reflection; no database is involved.
            migration.Up();
            var operations = (IEnumerable<System.Data.Entity.Migrations.Model.MigrationOperation>)typeof(System.Data.Entity.Migrations.DbMigration)
                .GetProperty("Operations", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(migration);
            // The SQL Server generator turns the operations into statements for the 2008 manifest,
            // and they are joined one per line.
            var sql = string.Join("\n", new System.Data.Entity.SqlServer.SqlServerMigrationSqlGenerator().Generate(operations.ToList(), "2008").Select(s => s.Sql));

            // A newline is appended so that the last statement ends in one too. Requiring it right
            // after [int] rules out NOT NULL or DEFAULT on the column, so rows already in Jobs get
            // a null customer.
            Assert.Contains("ALTER TABLE [dbo].[Jobs] ADD [Customer_Id] [int]\n", sql + "\n");
        }

        [Fact]
        public void Equipment_operator_of_another_company_is_matched_to_the_employee_number_with_that_company_suffix()
        {
            Database.SetInitializer<ViewpointContext>(null);
            Database.SetInitializer<AccountDbContext>(null);
            var sqlServer = new DbProviderInfo("System.Data.SqlClient", "2008");
            new DbContextInfo(typeof(ViewpointContext), sqlServer).CreateInstance().Dispose();
            new DbContextInfo(typeof(AccountDbContext), sqlServer).CreateInstance().Dispose();

            var insert = new EquipmentToItem(new ViewpointCompanyConfig { DefaultCompany = 1 }, "_", 3, 7, false, new AccountDbContext()).GenerateInsertSql();

            // Worked case: an operator from company 2 with employee code 42 is matched to the
            // employee number '42_C2'.
            Assert.Contains("(([Employee_1].[Company] != '1') AND ((((LTRIM(RTRIM(CAST([Employee_1].[EmployeeCode] AS NVARCHAR(max)))) + '_') + 'C') + CAST([Employee_1].[Company] AS NVARCHAR(max))) = [Employee_2].[Number])", insert);
        }
    }
}
