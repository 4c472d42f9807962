using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using Newtonsoft.Json.Linq;
using PriviNia.Core.SystemInterface;
using PriviNia.Partners.GenericConnector;
using PriviNia.Partners.GenericConnector.ActionProcessors;
using PriviNia.Partners.GenericConnector.ActionProcessors.Ftp;
using PriviNia.Partners.GenericConnector.CacheWriters.DataReaders;
using PriviNia.Partners.GenericConnector.ConfigModels;
using Xunit;

namespace PriviNia.Tests.GenericConnectorPart
{
    public class RuleTests
    {
        /// <summary>
        /// The uploader posts one record here for each upload. The record names the object and
        /// carries upload details such as the mode, file type and count.
        /// </summary>
        private const string SetUploadedFile = "/service/api/Organization/7/Partners/GenericProcessor/SetUploadedFile";

        [Fact]
        public async Task Delta_upload_sends_new_and_changed_rows_then_what_left_the_source_as_deleted_items()
        {
            // Points the connector's SQLite location at a new temporary directory, so this test
            // does not share it with other runs.
            Environment.SetEnvironmentVariable("SqliteDbLocation", ConnectorHost.TempDir());
            var db = JobTests.SourceDatabase("create table Parts(Id integer not null, Name text, Qty integer); insert into Parts values (1, 'Bolt', 5), (2, 'Nut', 1), (3, 'Gear', 2);");
            var config = JobTests.UploadConfig(db, new[] { "Id" }, delta: true);
            using (var cloud = JobTests.UploadCloud())
            {
                await ConnectorHost.RunAsync(typeof(GenericConnectorUploaderCloud), config, cloud);
                // The first run sends all three rows in a single upload.
                var first = JobTests.UploadedRows(cloud.Where("POST", "/service/api/Upload").Single());
                var identifiers = first.Select(r => (string) r["UniqueIdentifier"]).ToArray();
                Assert.Equal(3, identifiers.Distinct().Count());
                // Each identifier is 32 upper-case hex characters, and the three rows get three
                // different ones.
                Assert.All(identifiers, i => Assert.Matches("^[0-9A-F]{32}$", i));

                using (var connection = new SQLiteConnection($"Data Source={db}"))
                {
                    // Row 1 changes only in a column outside the key, row 2 leaves the source, and
                    // row 3 stays as it was.
                    connection.Execute("update Parts set Qty = 9 where Id = 1; delete from Parts where Id = 2;");
                }
                await ConnectorHost.RunAsync(typeof(GenericConnectorUploaderCloud), config, cloud);

                var uploads = cloud.Where("POST", "/service/api/Upload");
                var caches = cloud.Where("POST", SetUploadedFile).Select(r => JObject.Parse(r.Text)).ToArray();
                // The second run adds two uploads: one with the changed rows and one with the
                // deleted items.
                Assert.Equal(3, uploads.Length);
                // Only row 1 is sent again; the unchanged row 3 is left out.
                Assert.Equal(new[] { 1L }, JobTests.UploadedRows(uploads[1]).Select(r => (long) r["Id"]));
                Assert.Equal((int) PriviNia.Core.ApiSystemModels.StreamUploadMode.SendDeltas, (int) caches[1]["StreamUploadMode"]);

                // Only the key columns make up the identifier, so the changed row keeps its identity.
                Assert.Equal("DeletedItemRecord_Parts", (string) caches[2]["ObjectName"]);
                var deleted = JobTests.UploadedRows(uploads[2]);
                Assert.All(deleted, d => Assert.Equal("Parts", (string) d["TypeName"]));
                // identifiers[1] belongs to row 2, since the first upload listed the rows in Id
                // order.
                Assert.Equal(new[] { identifiers[1] }, deleted.Select(d => (string) d["UniqueIdentifier"]));
            }
        }

        [Fact]
        public async Task Delta_upload_gives_keys_that_differ_only_in_accented_letters_their_own_identifiers()
        {
            Environment.SetEnvironmentVariable("SqliteDbLocation", ConnectorHost.TempDir());
            // The key is Name, and the two values differ only in the accent on the last letter.
            // The test expects two identifiers, so that difference must survive into the
            // identifier.
            var db = JobTests.SourceDatabase("create table Parts(Id integer, Name text, Qty integer); insert into Parts values (1, 'Zoë', 1), (2, 'Zoé', 1);");
            using (var cloud = JobTests.UploadCloud())
            {
                await ConnectorHost.RunAsync(typeof(GenericConnectorUploaderCloud), JobTests.UploadConfig(db, new[] { "Name" }, delta: true), cloud);

                var rows = JobTests.UploadedRows(cloud.Where("POST", "/service/api/Upload").Single());
                Assert.Equal(2, rows.Select(r => (string) r["UniqueIdentifier"]).Distinct().Count());
            }
        }

        [Fact]
        public async Task Delta_upload_skips_an_object_without_keys()
        {
            var db = JobTests.SourceDatabase("create table Parts(Id integer, Name text, Qty integer); insert into Parts values (1, 'Bolt', 5);");
            using (var cloud = JobTests.UploadCloud())
            {
                // With keys set to null, delta mode has nothing to build identifiers from, and the
                // object is skipped.
                await ConnectorHost.RunAsync(typeof(GenericConnectorUploaderCloud), JobTests.UploadConfig(db, keys: null, delta: true), cloud);

                // The token request is the only call allowed, so no upload and no upload record is
                // sent.
                Assert.DoesNotContain(cloud.Requests, r => r.Path != "/partner/api/token");
            }
        }

        [Fact]
        public async Task Uploader_sends_a_local_file_as_it_is_once_for_each_object_name()
        {
            var dir = ConnectorHost.TempDir();
            File.WriteAllText(Path.Combine(dir, "parts.csv"), "Id,Name\n1,Bolt");
            // Only parts.csv matches the "*.csv" pattern; readme.txt must not be sent.
            File.WriteAllText(Path.Combine(dir, "readme.txt"), "-");
            using (var cloud = JobTests.UploadCloud())
            {
                await ConnectorHost.RunAsync(typeof(GenericConnectorUploaderCloud), new GenericConnectorUploadConfig
                {
                    FileSystemConfigs = new[]
                    {
                        new FileSystemConfig { ObjectName = "Parts", AdditionalObjectNames = new List<string> { "PartsArchive" }, FileDirectory = dir, FileSearchPattern = "*.csv" }
                    }
                }, cloud);

                // The file text must arrive as it was on disk, with no parsing or rewriting.
                Assert.All(cloud.Where("POST", "/service/api/Upload"), u => Assert.Contains("Id,Name\n1,Bolt", u.Text));
                var caches = cloud.Where("POST", SetUploadedFile).Select(r => JObject.Parse(r.Text)).ToArray();
                // One upload record per object name: the main name first, then each additional
                // name.
                Assert.Equal(new[] { "Parts", "PartsArchive" }, caches.Select(c => (string) c["ObjectName"]));
                // FileType is taken from the file, and Count stays null because the file is not
                // read row by row.
                Assert.All(caches, c => Assert.Equal(("csv", JTokenType.Null), ((string) c["FileType"], c["Count"].Type)));
            }
        }

        [Fact]
        public async Task DataDirect_check_fails_the_job_when_the_action_call_fails()
        {
            // Every request is answered with status 500 and an empty body, so the DataDirect
            // action call fails.
            using (var cloud = new LocalCloud(r => (500, "")))
            {
                var error = await Assert.ThrowsAsync<Exception>(() => ConnectorHost.RunAsync(typeof(PriviNia.Partners.GenericConnector.GenericConnectorDataDirectCheck),
                    new GenericConnectorDataDirectCheckConfig { UniversalApiUrlBase = cloud.Root, DataDirectIntegrationId = 1, ActionName = "Ping" }, cloud));

                // The job fails with a general message; the details of the failure go to the log.
                Assert.Equal("Service failed. See Log Message", error.Message);
            }
        }

        [Fact]
        public async Task Ftp_action_without_a_relative_path_fails_as_a_bad_request_and_writes_nothing()
        {
            var ftpRoot = ConnectorHost.TempDir();
            using (var cloud = new LocalCloud(r => (200, "a,b")))
            {
                // The FTP server setting is a local directory, so the test can check afterwards
                // that nothing was written there.
                var handler = new WriteToFtpActionHandler(new LocalClientFactory(cloud.Root),
                    new FtpFileActionConfig { FtpConnectionConfig = new FtpConnectionConfig { Protocol = ProtocolConfig.Ftp, Server = ftpRoot } },
                    new Logger(typeof(RuleTests)), new PriviNia.Core.ApiSystemModels.ServiceConfigurationBase { Organization = ConnectorHost.Organization });

                // The input has a file URL and a file name but no relative path, and that lack is
                // what the handler rejects.
                var outcome = await handler.HandleQueuedActionAsync(new Velrilin.Core.InterfaceSystem.ActionInstance { InputJson = "{\"AppNetworkFileUrl\":\"files/9\",\"FileName\":\"a.csv\"}" }, CancellationToken.None);

                Assert.Equal(QueuedActionHandlerOutcomeType.Failed, outcome.Type);
                Assert.Equal("BadRequest", (string) JObject.FromObject(outcome.Data)["Code"]);
                // The root stays empty, so the input was rejected before any file was written.
                Assert.Empty(Directory.GetFileSystemEntries(ftpRoot));
            }
        }
    }
}
