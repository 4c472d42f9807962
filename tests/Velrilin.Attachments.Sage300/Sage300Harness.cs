/*
 * Runs the Sage 300 part's service jobs end to end inside a test, with a SQLite file in place of
 * the company database and an in-memory HTTP handler in place of the cloud. A test fills a SageDb
 * with tables and rows and queues actions on a FakeCloud. It then calls Sage300Job.BuildAsync,
 * which builds the job's Autofac container from both, and Sage300Job.RunAsync, which resolves the
 * runner and runs it. In that container the part's Sage connection and validator are replaced by
 * SqliteDialect wrappers that rewrite SQL text on its way to the driver. Afterwards the test reads
 * the SageDb back with Query and inspects the requests the FakeCloud recorded; disposing the job
 * context and the SageDb deletes their temp folders.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Autofac.Builder;
using GnetLogger;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using PriviNia.Core;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiClient.Config_Models;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Plugins;
using PriviNia.Core.Plugins.ServiceRunner;
using Velrilin.Attachments.Sage300;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.Validations;

namespace PriviNia.Tests.Sage300Attachments
{
    /// <summary>
    /// A Sage 300 company database in SQLite reached over ODBC (unixODBC with Debian's "SQLite3"
    /// driver) in place of the Timberline driver. Table() makes a table of text columns and lists
    /// them in TS_MODE_COLUMN_NAME, where SageConnection reads a table's columns ("*" marks a key);
    /// Enum() lists the values of an enumerated column.
    /// </summary>
    public sealed class SageDb : IDisposable
    {
        /// <summary>
        /// Each instance gets its own folder under the temp directory, named with a fresh Guid, so
        /// databases of different tests never collide; the folder holds sage.db, the routing
        /// catalog and any files a job writes next to them.
        /// </summary>
        public string Folder { get; } = Path.Combine(Path.GetTempPath(), "sage029_" + Guid.NewGuid().ToString("N"));
        public string ConnectionString { get; }

        /// <summary>The XML messaging routing catalog: AP posts go to the AP messaging library.</summary>
        public string Catalog => Path.Combine(Folder, "targets.xml");

        /// <summary>
        /// Leaves the database with only the three catalog tables, all empty; the tables a job
        /// reads are added afterwards with Table, Enum and Row, whose calls can be chained since
        /// each returns this.
        /// </summary>
        public SageDb()
        {
            Directory.CreateDirectory(Folder);
            // The catalog must exist before a job starts, because BuildAsync points both the GL
            // and AP target URLs at it by default.
            File.WriteAllText(Catalog, "<RoutingCatalog><Target ID=\"APPost\" MessageId=\"Post\" Library=\"APMessaging\" /></RoutingCatalog>");
            ConnectionString = $"Driver=SQLite3;Database={Path.Combine(Folder, "sage.db")}";
            // TS_MODE_COLUMN_NAME has eleven columns and Table's INSERT fills all of them by
            // position, so a column added here needs a matching value there.
            Execute(@"CREATE TABLE TS_MODE_COLUMN_NAME (StandardTableName TEXT, StandardColumnName TEXT, DefaultStandardColumnName TEXT,
                        CustomColumnName TEXT, Description TEXT, IsPrimaryKeyColumn INTEGER, FieldNumber INTEGER, fieldcode TEXT, List_Items TEXT,
                        DictionaryColumnName TEXT, FilenameExtension TEXT)");
            Execute("CREATE TABLE TS_LISTITEM (Field_Name TEXT, Filename_Extension TEXT, Abbreviated_Description TEXT)");
            Execute("CREATE TABLE CTL_TS__SECTIONS (field_codeformat TEXT, Section INTEGER, Punctuation TEXT, Length INTEGER, Type TEXT)");
        }

        /// <summary>
        /// A column name ending in "*" marks a key column, and the star is stripped from the SQL
        /// name. For Table("T", "A*", "B") this runs CREATE TABLE T (A TEXT, B TEXT), then lists A
        /// as a key with FieldNumber 1 and B as a non-key with FieldNumber 2.
        /// </summary>
        public SageDb Table(string table, params string[] columns)
        {
            Execute($"CREATE TABLE {table} ({string.Join(", ", columns.Select(c => c.TrimEnd('*') + " TEXT"))})");
            for (var i = 0; i < columns.Length; i++)
            {
                var name = columns[i].TrimEnd('*');
                // Every name-like field gets the plain column name, so no column looks renamed.
                // FieldNumber follows the argument order from 1, and FilenameExtension carries the
                // table name, the same value Enum writes into TS_LISTITEM.Filename_Extension.
                Execute($"INSERT INTO TS_MODE_COLUMN_NAME VALUES ('{table}', '{name}', '{name}', '{name}', '{name}', {(columns[i].EndsWith("*") ? 1 : 0)}, {i + 1}, '', NULL, '{name}', '{table}')");
            }
            return this;
        }

        /// <summary>The values a column's enumeration (TS_LISTITEM) allows.</summary>
        public SageDb Enum(string table, string column, params string[] values)
        {
            // One TS_LISTITEM row per allowed value, each tagged with the column name and the
            // table name; calling Enum with no values inserts nothing.
            foreach (var value in values)
                Execute($"INSERT INTO TS_LISTITEM VALUES ('{column}', '{table}', '{value}')");
            return this;
        }

        /// <summary>
        /// Values fill the table's columns in order, so their count must match the columns given to
        /// Table. Null becomes SQL NULL and anything else is quoted through its ToString, so
        /// Row("T", "E1", 5) inserts 'E1' and '5' as text.
        /// </summary>
        public SageDb Row(string table, params object[] values)
        {
            Execute($"INSERT INTO {table} VALUES ({string.Join(", ", values.Select(v => v == null ? "NULL" : $"'{v}'"))})");
            return this;
        }

        /// <summary>
        /// Opens a fresh connection for each call and runs the whole text as a single command.
        /// </summary>
        public void Execute(string sql)
        {
            using (var connection = new OdbcConnection(ConnectionString))
            using (var cmd = connection.CreateCommand())
            {
                connection.Open();
                cmd.CommandText = sql;
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns rows in the reader's order, each an object array in the SELECT's column order.
        /// DBNull is turned into null, so tests can compare against plain arrays such as new
        /// object[] { "E3", "Blue" }.
        /// </summary>
        public object[][] Query(string sql)
        {
            using (var connection = new OdbcConnection(ConnectionString))
            using (var cmd = connection.CreateCommand())
            {
                connection.Open();
                cmd.CommandText = sql;
                using (var reader = cmd.ExecuteReader())
                {
                    var rows = new List<object[]>();
                    while (reader.Read())
                    {
                        var row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        rows.Add(row.Select(v => v is DBNull ? null : v).ToArray());
                    }
                    return rows.ToArray();
                }
            }
        }

        public void Dispose()
        {
            // An IOException while deleting is swallowed, so disposal does not throw for it; other
            // exception types still propagate.
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }
    }

    /// <summary>
    /// The Timberline driver's dialect on SQLite: SQLite has no "SELECT TOP n", and its ODBC driver
    /// binds only "?" markers where the Timberline driver takes "@name" ones in their order. The
    /// connections that the part's SageConnection reads table columns on, and that
    /// SageDataValidator looks values up on, pass through this proxy, which turns
    /// "SELECT TOP n x" into "SELECT x LIMIT n" and "@name" into "?".
    /// </summary>
    public sealed class SqliteDialect : RealProxy
    {
        private readonly object _target;
        private SqliteDialect(object target, Type type) : base(type) { _target = target; }

        /// <summary>
        /// Returns null for null, so a validator handed no connection still gets none; otherwise
        /// the proxy stands for the connection only as an IDbConnection.
        /// </summary>
        public static IDbConnection Wrap(IDbConnection connection) =>
            connection == null ? null : (IDbConnection)new SqliteDialect(connection, typeof(IDbConnection)).GetTransparentProxy();

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            var args = call.Args;
            // TOP is rewritten first, then every "@name" becomes a positional "?", so parameters
            // must be added in the order their markers appear. Leading whitespace is allowed, and
            // Singleline lets the rest span lines: "SELECT TOP 1 x FROM T WHERE a = @a" becomes
            // "SELECT x FROM T WHERE a = ? LIMIT 1". Text without TOP only has its markers
            // replaced.
            if (call.MethodName == "set_CommandText")
                args[0] = Regex.Replace(Regex.Replace((string)args[0], @"^\s*SELECT TOP (\d+) (.*)$", "SELECT $2 LIMIT $1", RegexOptions.Singleline), @"@\w+", "?");
            object result;
            // Reflection wraps any exception from the target in TargetInvocationException;
            // returning the inner one lets callers catch the driver's own exception type.
            try { result = call.MethodBase.Invoke(_target, args); }
            catch (TargetInvocationException e) { return new ReturnMessage(e.InnerException, call); }
            // Commands made through the proxy are wrapped too, since their CommandText setter is
            // where the rewrite happens; a command made directly on the unwrapped connection is
            // not rewritten.
            if (call.MethodName == "CreateCommand")
                result = new SqliteDialect(result, typeof(IDbCommand)).GetTransparentProxy();
            // The possibly rewritten args are returned as out args, so the call message matches
            // what the target actually received.
            return new ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
        }

        /// <summary>The part's SageConnection, its column reads in the SQLite dialect.</summary>
        public class Connection : ISageConnection
        {
            private readonly SageConnection _inner;
            /// <summary>
            /// Only GetSageColumns hands the wrapped connection on; GetConnection,
            /// GetConnectionWithRetry and GetColumnFormat reach the inner SageConnection unchanged.
            /// </summary>
            public Connection(string connectionString) { _inner = new SageConnection(connectionString, 1); }
            public OdbcConnection GetConnection() => _inner.GetConnection();
            public OdbcConnection GetConnectionWithRetry(ILogger logger, int retryCount = 5) => _inner.GetConnectionWithRetry(logger, retryCount);
            public List<SageColumn> GetSageColumns(IDbConnection connection, string tableName) => _inner.GetSageColumns(Wrap(connection), tableName);
            public bool GetColumnFormat(IDbConnection connection, string tableName, string columnName, out SageColumnFormat format) => _inner.GetColumnFormat(connection, tableName, columnName, out format);
        }

        /// <summary>The part's SageDataValidator, its lookups in the SQLite dialect.</summary>
        public static ISageDataValidator Validator(ISageConnection connection)
        {
            // Wraps a real SageDataValidator, so any connection it is later given through
            // SetConnection is first wrapped in SqliteDialect and its lookups run in SQLite's
            // dialect.
            var inner = new SageDataValidator(connection);
            return (ISageDataValidator)new ValidatorProxy(inner).GetTransparentProxy();
        }

        private sealed class ValidatorProxy : RealProxy
        {
            private readonly ISageDataValidator _inner;
            public ValidatorProxy(ISageDataValidator inner) : base(typeof(ISageDataValidator)) { _inner = inner; }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                var args = call.Args;
                // Only SetConnection's argument is replaced; every other call reaches the inner
                // validator unchanged, and its exceptions come back unwrapped.
                if (call.MethodName == nameof(ISageDataValidator.SetConnection))
                    args[0] = Wrap((IDbConnection)args[0]);
                try { return new ReturnMessage(call.MethodBase.Invoke(_inner, args), args, args.Length, call.LogicalCallContext, call); }
                catch (TargetInvocationException e) { return new ReturnMessage(e.InnerException, call); }
            }
        }
    }

    /// <summary>
    /// The cloud's App Network in memory: answers the queued actions, cache syncs, data object
    /// ids, explorer queries and file downloads that the jobs ask for, and records every request.
    /// </summary>
    public class FakeCloud : HttpMessageHandler
    {
        /// <summary>
        /// Every request in arrival order, holding its method, absolute path and body text (null
        /// when there is no content); the lock in SendAsync guards adds from concurrent requests.
        /// </summary>
        public List<(string Method, string Path, string Body)> Requests { get; } = new List<(string, string, string)>();
        /// <summary>
        /// Returned to every request whose path ends in "/actions/queued"; nothing here removes an
        /// entry, so each poll sees the same list.
        /// </summary>
        public JArray Queued { get; } = new JArray();
        public JArray CachedRecords { get; } = new JArray();
        /// <summary>
        /// Keyed by absolute URI; a hit returns the bytes before any path-based answer is tried.
        /// </summary>
        public Dictionary<string, byte[]> Files { get; } = new Dictionary<string, byte[]>();

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var body = request.Content == null ? null : await request.Content.ReadAsStringAsync();
            var path = request.RequestUri.AbsolutePath;
            lock (Requests) Requests.Add((request.Method.Method, path, body));
            if (Files.TryGetValue(request.RequestUri.AbsoluteUri, out var bytes))
                return new HttpResponseMessage(HttpStatusCode.OK) { Content = new ByteArrayContent(bytes) };
            // The path branches are tried in order and the first match wins; any other request
            // gets an empty JSON object, and every response has status 200.
            JToken answer = new JObject();
            if (path.EndsWith("/actions/queued"))
                answer = new JObject { ["Data"] = Queued };
            else if (path.EndsWith("/cache/sync"))
                answer = new JArray(JArray.Parse(body).Select(_ => new JObject { ["status"] = "Success", ["cacheChangeOccurred"] = true }));
            else if (path.EndsWith("/cache_records"))
                answer = new JObject { ["Data"] = new JArray(CachedRecords.Select(r => new JObject { ["Data"] = r })), ["PageIndex"] = 1, ["PageTotal"] = 0 };
            else if (request.Method == HttpMethod.Get && path.StartsWith("/appnetwork/sage300/"))
                answer = new JObject { ["Id"] = 77 };
            return new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent(answer.ToString(), Encoding.UTF8, "application/json") };
        }

        /// <summary>
        /// Re-reads Requests on each enumeration and parses each sync body as a JSON array, so it
        /// reflects requests made after the property was first read.
        /// </summary>
        public IEnumerable<(string Path, JArray Body)> CacheSyncs =>
            Requests.Where(r => r.Path.EndsWith("/cache/sync")).Select(r => (r.Path, JArray.Parse(r.Body)));

        public IEnumerable<(string Path, JObject Body)> ClosedActions =>
            Requests.Where(r => r.Method == "PUT" && r.Path.StartsWith("/appnetwork/actions/")).Select(r => (r.Path, JObject.Parse(r.Body)));

        /// <summary>
        /// Each queued action gets a new Guid id, and its data is serialized to JSON, so an
        /// anonymous object can describe the payload.
        /// </summary>
        public void Queue(string dataObject, string action, object data) =>
            Queued.Add(new JObject { ["Id"] = Guid.NewGuid(), ["DataObjectCode"] = dataObject, ["ActionCode"] = action, ["Status"] = "Queued", ["Data"] = JToken.FromObject(data) });
    }

    /// <summary>
    /// DbFolder is derived from JobId, which is fixed for the context's life, so repeated RunAsync
    /// calls on one context reuse the same change-detector files.
    /// </summary>
    public class Sage300JobContext : IServiceJobContext, IDisposable
    {
        /// <summary>Where the job's change detectors keep their SQLite files.</summary>
        public string DbFolder => Path.Combine(Path.GetTempPath(), "sage029cd_" + JobId.ToString("N"));

        public ServiceConfigurationBase Service { get; set; }
        public SystemConfiguration System { get; set; }
        public IContainer Container { get; set; }
        public Guid JobId { get; } = Guid.NewGuid();
        public IConfigurable ConfigurationProvider => Service;
        public IOrganizationContext OrganizationContext => Service;
        public IServiceContext ServiceContext => Service;
        /// <summary>
        /// The run and connection configuration providers are null; only the service and system
        /// configurations are supplied.
        /// </summary>
        public IConfigurable JobRunConfigurationProvider => null;
        public IConfigurable JobSystemConfigurationProvider => System;
        public IConfigurableConnection JobConnectionConfigurationProvider => null;
        public IContainer GetContainer() => Container;
        public ILifetimeScope GetLifetimeScope() => Container;

        public void Dispose()
        {
            // The container is disposed before the folder is deleted, and the folder only if a run
            // created it.
            Container?.Dispose();
            if (Directory.Exists(DbFolder))
                Directory.Delete(DbFolder, true);
        }
    }

    /// <summary>
    /// Builds the container of one job as the Connector Service's ServiceRunner.GetContainerAsync
    /// does (the [ServiceRunner] type, job context, logger, token, configurations, API
    /// communicator, the typed configs its attribute names, the part's startup, then the service
    /// collection populated into Autofac), plus IOrganizationContext and the cloud's named clients.
    /// The Sage database is the SageDb: the startup's SageConnection and SageDataValidator are kept,
    /// their column reads and lookups in SQLite's dialect.
    /// </summary>
    public static class Sage300Job
    {
        /// <summary>
        /// The part's assembly, found through its startup type; runner types and service names are
        /// looked up in it.
        /// </summary>
        public static readonly Assembly Part = typeof(Sage300AttachmentLibraryStartup).Assembly;

        public static IEnumerable<string> ServiceNames =>
            Part.GetTypes().Select(t => t.GetCustomAttribute<ServiceRunnerAttribute>()?.ServiceName).Where(n => n != null);

        /// <summary>
        /// Single throws when no type, or more than one type, carries the given service name.
        /// </summary>
        public static Type RunnerType(string serviceName) =>
            Part.GetTypes().Single(t => t.GetCustomAttribute<ServiceRunnerAttribute>()?.ServiceName == serviceName);

        /// <summary>
        /// The config object is serialized into the service's configuration JSON; an xmlApiConfig
        /// argument replaces the whole default XML messaging config rather than merging with it.
        /// </summary>
        public static async Task<Sage300JobContext> BuildAsync(string serviceName, object config, FakeCloud cloud, SageDb db, object xmlApiConfig = null)
        {
            // The organization's UrlPart "acme" is what puts "/appnetwork/subscribers/acme/" in
            // front of the cache sync paths the tests check.
            var context = new Sage300JobContext
            {
                Service = new ServiceConfigurationBase
                {
                    Configuration = JObject.FromObject(config).ToString(),
                    Organization = new Organization { Id = 42, UrlPart = "acme" },
                    Service = new Service { Id = 3, ServiceName = serviceName, SystemId = 7 }
                },
                System = new SystemConfiguration
                {
                    Configuration = JObject.FromObject(new
                    {
                        ConnectionString = db.ConnectionString,
                        SystemInterfaceConfig = new { BaseVelrilinUrl = "http://cloud.test/api2/" },
                        Sage300XmlApiConfig = xmlApiConfig ?? new { User = "sage", GlTargetsUrl = db.Catalog, ApTargetsUrl = db.Catalog, ApDataConnectionUrl = db.Folder }
                    }).ToString()
                }
            };
            var runnerType = RunnerType(serviceName);
            var logger = new Logger(runnerType);
            var builder = new ContainerBuilder();
            var services = new ServiceCollection();
            services.AddHttpClient();
            foreach (var name in new[] { "AppNetwork", "VelrilinPortal" })
                services.AddHttpClient(name, c => c.BaseAddress = new Uri("http://cloud.test/"));
            // ConfigureAll makes the FakeCloud the primary handler of every client the factory
            // creates, the default client and both named ones, so these requests are answered and
            // recorded in memory.
            services.ConfigureAll<Microsoft.Extensions.Http.HttpClientFactoryOptions>(o => o.HttpMessageHandlerBuilderActions.Add(b => b.PrimaryHandler = cloud));

            builder.RegisterType(runnerType).As<IServiceRunner>().AsSelf();
            builder.RegisterInstance(context).As<IServiceJobContext>().AsSelf();
            builder.RegisterInstance(logger).As<ILogger>();
            builder.Register(c => CancellationToken.None).As<CancellationToken>();
            builder.Register(c => context.JobId).As<Guid>();
            builder.RegisterInstance(context.Service).As<ServiceConfigurationBase>().As<IOrganizationContext>();
            builder.RegisterInstance(new ServiceRunnerJobLog()).As<ServiceRunnerJobLog>();
            // The API communicator gets its own HttpClient over the same FakeCloud, so its
            // requests land in the same Requests list.
            builder.RegisterInstance(new PriviNiaApiCommunicator(new HttpClient(cloud), new ApiCredentialsConfig { RootUrl = "http://cloud.service.test/", Username = "u", Password = "p" }, logger))
                .AsSelf().AsImplementedInterfaces();
            builder.RegisterInstance(context.System).As<SystemConfiguration>();
            var attribute = runnerType.GetCustomAttribute<ServiceRunnerAttribute>();
            // Both configurations are deserialized into the types the runner's attribute names, so
            // the config objects tests pass must fit that schema.
            builder.RegisterInstance(context.Service.ConfigurationAs(attribute.ConfigSchemaType)).As(attribute.ConfigSchemaType);
            builder.RegisterInstance(context.System.ConfigurationAs(attribute.SystemSchemaType)).As(attribute.SystemSchemaType);

            // The startup registers first; the two registrations after it come later and therefore
            // win when Autofac resolves ISageConnection and ISageDataValidator.
            await new Sage300AttachmentLibraryStartup().ConfigureServicesAsync(builder, services, context);
            builder.Register(c => new SqliteDialect.Connection(db.ConnectionString)).As<ISageConnection>();
            builder.Register(c => SqliteDialect.Validator(c.Resolve<ISageConnection>())).As<ISageDataValidator>();

            // Runs after the startup, so services it added to the collection are carried into the
            // container too.
            Populate(builder, services);
            context.Container = builder.Build();
            return context;
        }

        /// <summary>Runs the job's runner with the change detectors' files in a folder of their own.</summary>
        public static async Task RunAsync(Sage300JobContext context)
        {
            var runner = context.Container.Resolve<IServiceRunner>();
            // Change detectors take their folder from SqliteDbLocation; it is set for the run and
            // cleared in finally even when the run throws. The variable is process-wide, not per
            // job.
            Environment.SetEnvironmentVariable("SqliteDbLocation", context.DbFolder);
            try
            {
                await runner.RunAsync();
            }
            finally
            {
                Environment.SetEnvironmentVariable("SqliteDbLocation", null);
            }
        }

        /// <summary>The connector's builder.Populate(serviceCollection) (Autofac.Extensions.DependencyInjection).</summary>
        private static void Populate(ContainerBuilder builder, IServiceCollection services)
        {
            // Resolves against whichever lifetime scope is asking, and ExternallyOwned keeps
            // Autofac from tracking the provider for disposal.
            builder.Register(c => new ScopeProvider(c.Resolve<ILifetimeScope>())).As<System.IServiceProvider>().ExternallyOwned();
            builder.Register(c => new ScopeFactory(c.Resolve<ILifetimeScope>())).As<IServiceScopeFactory>();
            // Descriptors are registered in collection order, so a later descriptor for the same
            // service wins a single resolve, as it does with Microsoft's container.
            foreach (var d in services)
            {
                // Instances get no lifetime call; factories are called with an IServiceProvider
                // resolved from the resolving context; open generic types need RegisterGeneric
                // instead of RegisterType.
                if (d.ImplementationInstance != null)
                    builder.RegisterInstance(d.ImplementationInstance).As(d.ServiceType);
                else if (d.ImplementationFactory != null)
                    builder.RegisterComponent(Life(RegistrationBuilder.ForDelegate(d.ServiceType, (c, p) => d.ImplementationFactory(c.Resolve<System.IServiceProvider>())).As(d.ServiceType), d.Lifetime).CreateRegistration());
                else if (d.ServiceType.IsGenericTypeDefinition)
                    Life(builder.RegisterGeneric(d.ImplementationType).As(d.ServiceType), d.Lifetime);
                else
                    Life(builder.RegisterType(d.ImplementationType).As(d.ServiceType), d.Lifetime);
            }
        }

        /// <summary>
        /// Singleton maps to SingleInstance, Scoped to InstancePerLifetimeScope, and any other
        /// lifetime to InstancePerDependency.
        /// </summary>
        private static IRegistrationBuilder<T, A, S> Life<T, A, S>(IRegistrationBuilder<T, A, S> registration, ServiceLifetime lifetime) =>
            lifetime == ServiceLifetime.Singleton ? registration.SingleInstance()
            : lifetime == ServiceLifetime.Scoped ? registration.InstancePerLifetimeScope()
            : registration.InstancePerDependency();

        private class ScopeProvider : System.IServiceProvider
        {
            private readonly ILifetimeScope _scope;
            public ScopeProvider(ILifetimeScope scope) => _scope = scope;
            /// <summary>
            /// ResolveOptional gives null for an unregistered type instead of throwing, as
            /// IServiceProvider callers expect.
            /// </summary>
            public object GetService(Type serviceType) => _scope.ResolveOptional(serviceType);
        }

        private class ScopeFactory : IServiceScopeFactory
        {
            private readonly ILifetimeScope _scope;
            public ScopeFactory(ILifetimeScope scope) => _scope = scope;
            /// <summary>
            /// Each scope is a child lifetime scope that is disposed together with the Scope.
            /// </summary>
            public IServiceScope CreateScope() => new Scope(_scope.BeginLifetimeScope());
        }

        private class Scope : IServiceScope
        {
            private readonly ILifetimeScope _scope;
            public Scope(ILifetimeScope scope) => _scope = scope;
            /// <summary>
            /// Returns a new provider on each access, always over the same lifetime scope.
            /// </summary>
            public System.IServiceProvider ServiceProvider => new ScopeProvider(_scope);
            public void Dispose() => _scope.Dispose();
        }
    }
}
