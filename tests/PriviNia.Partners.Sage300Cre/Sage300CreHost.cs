/*
 * Hosts what the Sage300Cre facts run against. LocalCloud is an HTTP listener on a free loopback
 * port: it queues every request, answers the token path itself and answers every other path
 * through a settable Handler. Timberline creates and queries a SQLite file through ODBC and can
 * register that file as a named data source through the ODBCINI variable. Sage300CreJob finds a
 * runner in the partner assembly by its ServiceRunnerAttribute name, or takes a system command
 * type, and builds an Autofac container from plain objects serialized to JSON; CommandContext
 * carries a command's request and typed system config.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Odbc;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using GnetLogger;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiClient.Config_Models;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Commands;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Partners.Sage300Cre;

namespace PriviNia.Tests.Sage300CrePart
{
    /// <summary>The cloud API on 127.0.0.1: records each request and answers through a handler.</summary>
    public sealed class LocalCloud : IDisposable
    {
        public class Request
        {
            public string Method, Path;
            public byte[] Body;
            /// <summary>
            /// Decodes the body as UTF-8, which suits JSON bodies; UploadedItems reads binary
            /// multipart bodies separately.
            /// </summary>
            public string Text => Encoding.UTF8.GetString(Body);

            /// <summary>The objects of an uploaded items.json.zip (the multipart body's one file).</summary>
            public JArray UploadedItems()
            {
                // ISO-8859-1 maps each byte to exactly one char, so every string offset found
                // below is also a byte offset into Body.
                var text = Encoding.GetEncoding("ISO-8859-1").GetString(Body);
                // The first line of a multipart body is the boundary delimiter, for example
                // "--abc".
                var boundary = text.Substring(0, text.IndexOf("\r\n", StringComparison.Ordinal));
                // The file bytes start after the first blank line, which ends the first part's
                // headers; only that first part is read.
                var start = text.IndexOf("\r\n\r\n", StringComparison.Ordinal) + 4;
                // The last CRLF-plus-boundary is the closing delimiter, and its leading CRLF
                // belongs to the delimiter rather than to the file.
                var end = text.LastIndexOf("\r\n" + boundary, StringComparison.Ordinal);
                // The archive must hold an entry named "0.json" whose content is a JSON array.
                using (var zip = new ZipArchive(new MemoryStream(Body, start, end - start)))
                using (var reader = new StreamReader(zip.GetEntry("0.json").Open()))
                    return JArray.Parse(reader.ReadToEnd());
            }
        }

        private readonly HttpListener _listener = new HttpListener();
        /// <summary>
        /// Serve treats a null from the handler as an empty body.
        /// </summary>
        public Func<Request, string> Handler { get; set; } = r => "";
        /// <summary>
        /// A concurrent queue because Serve enqueues on a pool thread while a fact reads.
        /// </summary>
        public ConcurrentQueue<Request> Requests { get; } = new ConcurrentQueue<Request>();
        public string Root { get; }

        public LocalCloud()
        {
            // Binding port 0 lets the OS pick a free port. The probe is then stopped so that
            // HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Root = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();
            _listener.Prefixes.Add(Root);
            _listener.Start();
            // Not awaited: Serve keeps running for the listener's lifetime and ends when Dispose
            // closes the listener.
            Task.Run(Serve);
        }

        private async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                // Once the listener is closed, GetContextAsync throws, and that ends the loop.
                try { context = await _listener.GetContextAsync(); }
                catch (Exception) { return; }
                var body = new MemoryStream();
                // The whole body is copied before the request is queued, so a fact never sees a
                // partial body.
                context.Request.InputStream.CopyTo(body);
                var request = new Request { Method = context.Request.HttpMethod, Path = context.Request.Url.PathAndQuery, Body = body.ToArray() };
                Requests.Enqueue(request);
                // Only the exact path "/partner/api/token" gets the fixed access token. Every
                // other path, including a token path under another prefix, goes to Handler.
                var bytes = Encoding.UTF8.GetBytes(request.Path == "/partner/api/token" ? "{\"access_token\":\"t\"}" : Handler(request) ?? "");
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        /// <summary>
        /// Matches on the exact method and on a substring of path plus query, and keeps arrival
        /// order.
        /// </summary>
        public Request[] Where(string method, string pathPart) => Requests.Where(r => r.Method == method && r.Path.Contains(pathPart)).ToArray();

        public void Dispose() => _listener.Close();
    }

    /// <summary>
    /// A temp SQLite file reached through unixODBC and the SQLite3 ODBC driver stands in for the
    /// Timberline data folder; Dsn names it as a user data source for connection strings that
    /// give DSN=.
    /// </summary>
    public sealed class Timberline : IDisposable
    {
        /// <summary>
        /// The file name is "s300tl_" followed by the GUID's 32 hex digits.
        /// </summary>
        public string Db { get; } = Path.Combine(Path.GetTempPath(), $"s300tl_{Guid.NewGuid():N}.db");
        public string ConnectionString => $"Driver=SQLite3;Database={Db}";
        /// <summary>
        /// Substring(7, 8) skips the seven-character "s300tl_" prefix. So a file named
        /// s300tl_0123abcd… gives the DSN "S300Tl0123abcd".
        /// </summary>
        public string Dsn => "S300Tl" + Path.GetFileNameWithoutExtension(Db).Substring(7, 8);
        private string OdbcIni => Db + ".odbc.ini";

        public void RegisterDsn()
        {
            // The ini file sits next to the database, so Dispose can delete both.
            File.WriteAllText(OdbcIni, $"[{Dsn}]\nDriver=SQLite3\nDatabase={Db}\n");
            // ODBCINI names the user data-source file that unixODBC reads. Setting it here lets
            // later DSN= connection strings in this process find the entry.
            Environment.SetEnvironmentVariable("ODBCINI", OdbcIni);
        }

        /// <summary>
        /// Opens one connection and runs the statements in order on it. If a statement throws, the
        /// statements after it are not run.
        /// </summary>
        public void Exec(params string[] statements)
        {
            using (var connection = new OdbcConnection(ConnectionString))
            {
                connection.Open();
                foreach (var sql in statements)
                    using (var command = new OdbcCommand(sql, connection))
                        command.ExecuteNonQuery();
            }
        }

        /// <summary>A table with a column for every property of the model.</summary>
        public void CreateTableFor<TModel>(string table)
        {
            // Maps string to VARCHAR(80), double? to DOUBLE, DateTime? to DATE and TimeSpan? to
            // TIME; every other property type becomes INTEGER. For example, a model with string
            // Name and int? Code gets the columns "Name VARCHAR(80)" and "Code INTEGER".
            string Type(Type t) => t == typeof(string) ? "VARCHAR(80)" : t == typeof(double?) ? "DOUBLE"
                : t == typeof(DateTime?) ? "DATE" : t == typeof(TimeSpan?) ? "TIME" : "INTEGER";
            Exec($"CREATE TABLE {table} ({string.Join(", ", typeof(TModel).GetProperties().Select(p => $"{p.Name} {Type(p.PropertyType)}"))})");
        }

        public List<object[]> Rows(string sql)
        {
            var rows = new List<object[]>();
            using (var connection = new OdbcConnection(ConnectionString))
            {
                connection.Open();
                using (var reader = new OdbcCommand(sql, connection).ExecuteReader())
                    while (reader.Read())
                    {
                        // One slot per column in column order; GetValues fills NULL columns with
                        // DBNull.Value.
                        var row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        rows.Add(row);
                    }
            }
            return rows;
        }

        public void Dispose()
        {
            // ODBCINI is cleared only while it still names this instance's file, so another
            // instance's later RegisterDsn is left in place.
            if (Environment.GetEnvironmentVariable("ODBCINI") == OdbcIni)
                Environment.SetEnvironmentVariable("ODBCINI", null);
            // File.Delete does not throw for a missing file, so Dispose also works when
            // RegisterDsn was never called.
            File.Delete(OdbcIni);
            File.Delete(Db);
        }
    }

    /// <summary>The context a system command is resolved with (the Connector Service's SystemCommandContext).</summary>
    public class CommandContext<TRequest, TSystemConfig> : ISystemCommandContext<TRequest, TSystemConfig>
    {
        /// <summary>
        /// The optional parameters let a fact pass only what it needs. Under BuildCommand, the
        /// container fills all three from its registrations.
        /// </summary>
        public CommandContext(SystemConfiguration systemConfiguration, TRequest request = default, TSystemConfig systemConfig = default)
        {
            SystemConfiguration = systemConfiguration;
            Request = request;
            SystemConfig = systemConfig;
        }

        public SystemConfiguration SystemConfiguration { get; }
        /// <summary>
        /// Commands built here never get a subscriber context.
        /// </summary>
        public Core.IOrganizationContext SubscriberContext => null;
        public TRequest Request { get; }
        public TSystemConfig SystemConfig { get; }
    }

    /// <summary>Builds a job's or a system command's container as the Connector Service does.</summary>
    public static class Sage300CreJob
    {
        public static readonly Assembly Part = typeof(Sage300CreObjectProcessor).Assembly;

        public static readonly Organization Organization = new Organization { Id = 7, OrganizationName = "Acme Builders", UrlPart = "acme" };

        /// <summary>
        /// Single throws when no runner type, or more than one, carries that service name.
        /// </summary>
        public static Type RunnerType(string name) => Part.GetTypes().Single(t => t.GetCustomAttribute<ServiceRunnerAttribute>()?.ServiceName == name);

        /// <summary>
        /// Each call creates a new HttpClient and communicator. "service/" is appended to the
        /// cloud's root, or to a loopback address on port 9 when no cloud is given.
        /// </summary>
        public static PriviNiaApiCommunicator Api(LocalCloud cloud) => new PriviNiaApiCommunicator(new HttpClient(),
            new ApiCredentialsConfig { Username = "u", Password = "p", RootUrl = (cloud?.Root ?? "http://127.0.0.1:9/") + "service/" }, new Logger(typeof(Sage300CreJob)));

        public static SystemConfiguration System(object systemConfig) =>
            new SystemConfiguration { Configuration = JsonConvert.SerializeObject(systemConfig), Organization = Organization };

        /// <summary>
        /// The runner, the logger, the token, the job id, the service and system configurations,
        /// the job log, the API communicator and the typed configs its ServiceRunnerAttribute names.
        /// </summary>
        public static IContainer Build(string name, object config, LocalCloud cloud, object systemConfig = null)
        {
            var runnerType = RunnerType(name);
            // The runner's config is serialized to JSON, and a null config becomes "{}".
            var serviceConfiguration = new ServiceConfigurationBase
            {
                Id = 21, Configuration = JsonConvert.SerializeObject(config ?? new { }), Organization = Organization,
                Service = new Service { Id = 3, ServiceName = name }
            };
            var builder = new ContainerBuilder();
            builder.RegisterType(runnerType).As<IServiceRunner>().AsSelf();
            builder.RegisterInstance(new Logger(runnerType)).As<ILogger>();
            // Both are factory registrations. With Autofac's default lifetime, every resolution of
            // Guid yields a fresh value.
            builder.Register(c => CancellationToken.None).As<CancellationToken>();
            builder.Register(c => Guid.NewGuid()).As<Guid>();
            builder.RegisterInstance(serviceConfiguration).As<ServiceConfigurationBase>();
            builder.RegisterInstance(new ServiceRunnerJobLog { ServiceConfiguration = serviceConfiguration }).As<ServiceRunnerJobLog>();
            // AsImplementedInterfaces lets the runner depend on the communicator by interface as
            // well as by class.
            builder.RegisterInstance(Api(cloud)).AsSelf().AsImplementedInterfaces();
            builder.RegisterInstance(System(systemConfig ?? new { })).As<SystemConfiguration>();
            var attribute = runnerType.GetCustomAttribute<ServiceRunnerAttribute>();
            // The typed config is registered only when the attribute names a schema type.
            // ConfigurationAs converts the JSON to that type.
            if (attribute.ConfigSchemaType != null)
                builder.RegisterInstance(serviceConfiguration.ConfigurationAs(attribute.ConfigSchemaType)).As(attribute.ConfigSchemaType);
            return builder.Build();
        }

        public static async Task RunAsync(string name, object config, LocalCloud cloud = null)
        {
            // The container, and every disposable it created, is disposed once RunAsync completes.
            using (var container = Build(name, config, cloud))
                await container.Resolve<IServiceRunner>().RunAsync();
        }

        /// <summary>The command, its context (request from the command data, typed system config) and the communicator.</summary>
        public static IContainer BuildCommand(Type commandType, object commandData, object systemConfig)
        {
            // The partner assembly's VelrilinSystemAttribute supplies the type that the system
            // config JSON is converted to.
            var system = Part.GetCustomAttribute<Core.ServiceDatabase.VelrilinSystemAttribute>();
            var systemConfiguration = System(systemConfig);
            var builder = new ContainerBuilder();
            builder.RegisterType(commandType).AsSelf();
            builder.RegisterInstance(systemConfiguration).As<SystemConfiguration>();
            // Commands get a communicator aimed at port 9 on loopback, not at a LocalCloud.
            builder.RegisterInstance(Api(null)).AsSelf().AsImplementedInterfaces();
            // An open generic registration: resolving the command builds CommandContext<TRequest,
            // TSystemConfig> for whatever context type its constructor asks for. The context's
            // constructor is filled from the instances registered here.
            builder.RegisterGeneric(typeof(CommandContext<,>)).AsImplementedInterfaces().AsSelf();
            builder.RegisterInstance(systemConfiguration.ConfigurationAs(system.ConfigType)).AsImplementedInterfaces().AsSelf();
            // The request type is the first generic argument of the command's base class. The
            // anonymous command data is round-tripped through JObject into that type, so the
            // facts' anonymous batch with its InvoiceList becomes the command's typed request.
            builder.RegisterInstance(JObject.FromObject(commandData).ToObject(commandType.BaseType.GetGenericArguments()[0])).AsImplementedInterfaces().AsSelf();
            return builder.Build();
        }
    }
}
