/*
 * Runs each job type end to end against a temporary SQLite database or folder and a LocalCloud,
 * then inspects the requests it made and the files left behind. The helpers build a source
 * database and an uploader config, and cut the zip out of a multipart upload body; the
 * code-generation tests reuse them. Each test configures one runner, calls RunAsync, and asserts
 * on paths and JSON bodies that are tied to the fixed organization (id 7, url part "acme") and to
 * service configuration id 21.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Autofac;
using Dapper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Partners.GenericConnector;
using PriviNia.Partners.GenericConnector.ActionProcessors;
using PriviNia.Partners.GenericConnector.CacheWriters;
using PriviNia.Partners.GenericConnector.CacheWriters.DataReaders;
using PriviNia.Partners.GenericConnector.CacheWriters.FileSystem;
using PriviNia.Partners.GenericConnector.ConfigModels;
using Xunit;

namespace PriviNia.Tests.GenericConnectorPart
{
    public class JobTests
    {
        internal static string SourceDatabase(string sql)
        {
            // Each database lives in its own fresh temp folder, so tests never share a file.
            var db = Path.Combine(ConnectorHost.TempDir(), "source.db");
            using (var connection = new SQLiteConnection($"Data Source={db}"))
            {
                connection.Open();
                // The whole script goes through one Execute call, so the create and insert
                // statements run together.
                connection.Execute(sql);
            }
            return db;
        }

        /// <summary>
        /// Only delta turns on SendDeltas; otherwise the mode is left null. The query orders by Id,
        /// so the uploaded row order is fixed for the assertions.
        /// </summary>
        internal static GenericConnectorUploadConfig UploadConfig(string db, string[] keys = null, bool delta = false) => new GenericConnectorUploadConfig
        {
            StreamUploadMode = delta ? PriviNia.Core.ApiSystemModels.StreamUploadMode.SendDeltas : (PriviNia.Core.ApiSystemModels.StreamUploadMode?) null,
            DatabaseConfigs = new[]
            {
                new DatabaseConfig
                {
                    ProviderName = "System.Data.SQLite", ConnectionString = $"Data Source={db}",
                    QueryConfigs = new[] { new DatabaseQueryConfig { ObjectName = "Parts", CommandText = "select Id, Name, Qty from Parts order by Id", Keys = keys } }
                }
            }
        };

        /// <summary>The zip in a multipart upload.</summary>
        internal static byte[] UploadedZip(LocalCloud.Request upload)
        {
            var body = upload.Body;
            // The zip starts at the first local-file-header signature "PK" 3 4. The range stops 4
            // bytes short so i + 3 stays in bounds, and First throws if no zip is present.
            var start = Enumerable.Range(0, body.Length - 4).First(i => body[i] == 'P' && body[i + 1] == 'K' && body[i + 2] == 3 && body[i + 3] == 4);
            // The zip ends just before the last "\r\n--", the closing multipart boundary. ASCII
            // decoding keeps one char per byte, so the index is also a byte offset.
            var end = Encoding.ASCII.GetString(body).LastIndexOf("\r\n--", StringComparison.Ordinal);
            return body.Skip(start).Take(end - start).ToArray();
        }

        /// <summary>The JSON array in the one zip of a multipart upload.</summary>
        internal static JArray UploadedRows(LocalCloud.Request upload)
        {
            // The upload must hold exactly one entry, which is read as a JSON array.
            using (var zip = new ZipArchive(new MemoryStream(UploadedZip(upload))))
            using (var reader = new StreamReader(zip.Entries.Single().Open()))
            {
                return JArray.Parse(reader.ReadToEnd());
            }
        }

        /// <summary>
        /// Upload calls return id 42, which the uploader must pass on as UploadFileId; every other
        /// call gets an empty array.
        /// </summary>
        internal static LocalCloud UploadCloud() => new LocalCloud(r => r.Path.StartsWith("/service/api/Upload") ? (200, "[{\"Id\":42}]") : (200, "[]"));

        [Fact]
        public async Task Every_job_is_found_by_its_name_and_resolved_from_its_job_container()
        {
            // Runners are found by ServiceRunnerAttribute; ToDictionary throws if two share a
            // service name.
            var runners = typeof(GenericConnectorStartup).Assembly.GetTypes()
                .Select(t => (Type: t, Attribute: t.GetCustomAttribute<ServiceRunnerAttribute>()))
                .Where(r => r.Attribute != null)
                .ToDictionary(r => r.Attribute.ServiceName, r => r.Type);

            // Ordinal sorting puts uppercase before lowercase, so the two lowercase-initial names
            // come last.
            Assert.Equal(new[]
            {
                "File System Cache Writer", "GenericConnector DataDirect Check", "GenericConnector Downloader", "GenericConnector Service Synchronizer",
                "GenericConnector Upload Processor", "GenericConnector Uploader - Cloud Service", "Universal File Cache Writer", "universal_file/app/1/files Action Processor"
            }, runners.Keys.OrderBy(k => k, StringComparer.Ordinal));

            using (var cloud = new LocalCloud(r => (200, "{}")))
            {
                foreach (var runner in runners)
                {
                    // An empty anonymous object serializes to "{}", so every runner must resolve
                    // with no configured values.
                    using (var container = await ConnectorHost.BuildAsync(runner.Value, new { }, cloud))
                    {
                        Assert.IsType(runner.Value, container.Resolve<IServiceRunner>());
                    }
                }

                // The downloader has nothing configured to fetch and finishes without a call.
                await ConnectorHost.RunAsync(runners["GenericConnector Downloader"], new GenericConnectorDownloadConfig(), cloud);
                // The queue also holds token calls, so emptiness means the downloader made no HTTP
                // call at all.
                Assert.Empty(cloud.Requests);
            }
        }

        [Fact]
        public async Task Uploader_zips_the_source_query_uploads_it_and_registers_it_with_the_generic_processor()
        {
            // The second row has a null Qty, which must arrive as a JSON null rather than be
            // dropped.
            var db = SourceDatabase("create table Parts(Id integer primary key, Name text, Qty integer); insert into Parts values (1, 'Bolt', 5), (2, 'Nut', null);");
            using (var cloud = UploadCloud())
            {
                await ConnectorHost.RunAsync(typeof(GenericConnectorUploaderCloud), UploadConfig(db), cloud);

                var rows = UploadedRows(Assert.Single(cloud.Where("POST", "/service/api/Upload?organizationId=7")));
                Assert.Equal(new[] { "Bolt", "Nut" }, rows.Select(r => (string) r["Name"]));
                Assert.Equal(JTokenType.Null, rows[1]["Qty"].Type);

                var cache = JObject.Parse(Assert.Single(cloud.Where("POST", "/service/api/Organization/7/Partners/GenericProcessor/SetUploadedFile")).Text);
                Assert.Equal(42, (int) cache["UploadFileId"]);
                Assert.Equal("Parts", (string) cache["ObjectName"]);
                Assert.Equal(2, (int) cache["Count"]);
                Assert.Equal("json.zip", (string) cache["FileType"]);
                // ObjectSchemaFieldsJson is itself a JSON string, so it is parsed again to read
                // the field names in query column order.
                Assert.Equal(new[] { "Id", "Name", "Qty" }, JArray.Parse((string) cache["ObjectSchemaFieldsJson"]).Select(f => (string) f["Name"]));
            }
        }

        [Fact]
        public async Task DataDirect_check_posts_the_action_with_basic_credentials()
        {
            using (var cloud = new LocalCloud(r => (200, "{}")))
            {
                await ConnectorHost.RunAsync(typeof(GenericConnectorDataDirectCheck), new GenericConnectorDataDirectCheckConfig
                {
                    UniversalApiUrlBase = cloud.Root + "uni", Username = "user", Password = "pw", DataDirectIntegrationId = 5, ActionName = "Ping"
                }, cloud);

                var call = Assert.Single(cloud.Requests);
                // The path joins UniversalApiUrlBase, the organization key, the integration id 5
                // and the action name.
                Assert.Equal("/uni/v1/accounts/11111111-2222-3333-4444-555555555555/DataDirect/5/Ping", call.Path);
                // The expected header is "Basic " plus base64 of "user:pw" in ASCII.
                Assert.Equal("Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes("user:pw")), call.Authorization);
            }
        }

        [Fact]
        public async Task Action_processor_writes_each_queued_file_to_the_ftp_folder_and_closes_the_action()
        {
            var ftpRoot = ConnectorHost.TempDir();
            var actionId = Guid.NewGuid();
            var queued = JsonConvert.SerializeObject(new
            {
                Data = new[] { new { Id = actionId, DataObjectCode = "files", ActionCode = "write_to_ftp", Data = new { AppNetworkFileUrl = "files/9", FileName = "report.csv", RelativePath = "out/daily" } } }
            });
            // The handler serves the queued actions for subscriber 7 and the file body at
            // "/files/9", the path the action's AppNetworkFileUrl "files/9" names; everything else
            // gets "{}".
            using (var cloud = new LocalCloud(r => r.Path.StartsWith("/appnetwork/subscribers/7/universal_file/app/1/actions/queued") ? (200, queued)
                       : r.Path == "/files/9" ? (200, "a,b\n1,2") : (200, "{}")))
            {
                // The FTP server is a local folder path. This is the only run here given a system
                // config, so JobSystemConfigurationProvider is not null.
                await ConnectorHost.RunAsync(typeof(FtpActionProcessor), new FtpActionProcessorConfig
                {
                    FtpFileActionConfig = new FtpFileActionConfig
                    {
                        ProcessQueuedEvent = true,
                        FtpConnectionConfig = new FtpConnectionConfig { Protocol = ProtocolConfig.Ftp, Server = ftpRoot }
                    }
                }, cloud, new GenericConnectorSystemConfig());

                // RelativePath "out/daily" becomes nested folders under the server root.
                Assert.Equal("a,b\n1,2", File.ReadAllText(Path.Combine(ftpRoot, "out", "daily", "report.csv")));
                // Exactly one PUT must close the action by its id, with status "Successful".
                var close = Assert.Single(cloud.Where("PUT", $"/appnetwork/actions/{actionId}"));
                Assert.Equal("Successful", (string) JObject.Parse(close.Text)["status"]);
            }
        }

        [Fact]
        public async Task Universal_file_cache_writer_uploads_matching_ftp_files_caches_them_and_removes_them()
        {
            var ftpRoot = ConnectorHost.TempDir();
            Directory.CreateDirectory(Path.Combine(ftpRoot, "in"));
            File.WriteAllText(Path.Combine(ftpRoot, "in", "a.csv"), "x");
            File.WriteAllText(Path.Combine(ftpRoot, "in", "b.txt"), "y");
            // Only a.csv matches the regex, so a single upload, answered with id 5, is expected.
            using (var cloud = new LocalCloud(r => r.Path.StartsWith("/service/api/Upload") ? (200, "[{\"Id\":5}]") : (200, "[]")))
            {
                await ConnectorHost.RunAsync(typeof(GenericConnectorCacheWriter), new GenericConnectorCacheWriterConfig
                {
                    FtpFileDataReaderConfig = new FtpFileDataReaderConfig
                    {
                        UploadObject = true,
                        FtpConnectionConfig = new FtpConnectionConfig { Protocol = ProtocolConfig.Ftp, Server = ftpRoot },
                        FtpFileDiscoveryConfig = new FtpFileDiscoveryConfig { FilePath = "/in", FtpFileMatchingRegex = @"\.csv$" }
                    }
                }, cloud);

                Assert.Single(cloud.Where("POST", "/service/api/Upload?organizationId=7"));
                var cached = JArray.Parse(Assert.Single(cloud.Where("PUT", "/appnetwork/subscribers/acme/universal_file/ftp/1/data/files/cache/sync")).Text);
                var data = Assert.Single(cached)["data"];
                // uploaded_file_id comes from the upload response and service_instance_id from the
                // service configuration Id 21.
                Assert.Equal(("a.csv", ".csv", 5, 21), ((string) data["file_name"], (string) data["file_type"], (int) data["uploaded_file_id"], (int) data["service_instance_id"]));
                // The uploaded file is removed from the FTP folder while the non-matching one
                // stays.
                Assert.Equal(new[] { "b.txt" }, Directory.GetFiles(Path.Combine(ftpRoot, "in")).Select(Path.GetFileName));
            }
        }

        [Fact]
        public async Task File_system_cache_writer_uploads_matching_files_caches_them_and_deletes_them()
        {
            var dir = ConnectorHost.TempDir();
            // The regex "^invoices" is expected to match "Invoices.xlsx", so file matching here
            // ignores case.
            File.WriteAllText(Path.Combine(dir, "Invoices.xlsx"), "x");
            File.WriteAllText(Path.Combine(dir, "notes.txt"), "y");
            using (var cloud = new LocalCloud(r => r.Path.StartsWith("/service/api/Upload") ? (200, "[{\"Id\":6}]") : (200, "[]")))
            {
                await ConnectorHost.RunAsync(typeof(FileSystemCacheWriter), new FileSystemCacheWriterConfig
                {
                    FileDiscoveryConfiguration = new FileDiscoveryConfiguration { UploadObject = true, DirectoryPath = dir, FileMatchRegex = "^invoices" }
                }, cloud);

                // The cache path uses the url part "acme", while the FTP action queue path above
                // uses the numeric id 7.
                var cached = JArray.Parse(Assert.Single(cloud.Where("PUT", "/appnetwork/subscribers/acme/universal_file/app/1/data/files/cache/sync")).Text);
                Assert.Equal("Invoices.xlsx", (string) Assert.Single(cached)["data"]["file_name"]);
                Assert.Equal(6, (int) cached[0]["data"]["uploaded_file_id"]);
                Assert.Equal(new[] { "notes.txt" }, Directory.GetFiles(dir).Select(Path.GetFileName));
            }
        }
    }
}
