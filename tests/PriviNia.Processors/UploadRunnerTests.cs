/*
 * Tests the shared upload runners and the object repository base. Small partner-style runners are
 * built on ConnectorUploadServiceRunner and UploadProcessorServiceRunner, then resolved from an
 * Autofac container filled as the connector fills it. Their HTTP calls go through FakeCloud, which
 * records each request and answers token, upload and registration calls with statuses a test can
 * set. The tests check the order of requests, how the zip is paged by UploadThreshold, the
 * SetUploadedFile payload and what a failed upload or registration does. They also check how an
 * object name maps to a target type, and which column a repository uses as its unique identifier.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using AutoMapper.Attributes;
using GnetLogger;
using Newtonsoft.Json.Linq;
using PriviNia.Core;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiClient.Config_Models;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ObjectRepository;
using PriviNia.Core.Plugins;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.ServiceDatabase;
using PriviNia.Processors.Configurations;
using PriviNia.Processors.Repositories;
using PriviNia.Processors.ServiceRunners.Upload;
using Xunit;

namespace PriviNia.Tests.UploadRunners
{
    /// <summary>
    /// Carries no members of its own: it only fixes the typed configuration the runners read.
    /// </summary>
    public class StreamConfig : ConnectorUploadConfiguration { }

    public class Item
    {
        public int Id { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// Ids run from 1 to count. Items are boxed as objects because the zip upload takes an
        /// object array.
        /// </summary>
        public static object[] Many(int count) => Enumerable.Range(1, count).Select(i => (object) new Item { Id = i, Name = "Item " + i }).ToArray();
    }

    /// <summary>A partner's stream uploader as 014, 016 and 019 write one.</summary>
    public class ItemStreamUploader : ConnectorUploadServiceRunner<StreamConfig>
    {
        /// <summary>
        /// "Items" is the partner name, and it shows up in the registration path
        /// /Partners/Items/SetUploadedFile.
        /// </summary>
        public ItemStreamUploader(ServiceConfigurationBase serviceConfiguration, IPriviNiaApiCommunicator apiCommunicator, Guid jobId)
            : base(serviceConfiguration, jobId, apiCommunicator, "Items") { }

        /// <summary>
        /// Five rows with UploadThreshold 2 give three pages in one zip.
        /// </summary>
        public override Task RunAsync() => UploadAsZipFiles(Item.Many(5));

        /// <summary>
        /// The generic overload is given no rows. Item has no key property or order, and the test
        /// expects a refusal before any request.
        /// </summary>
        public Task UploadTable() => UploadAsZipFiles<Item>();
    }

    /// <summary>A partner's uploader built from the job context, as 023's stream upload runner.</summary>
    public class ItemRetryUploader : ConnectorUploadServiceRunner<StreamConfig, SystemConfigBase>
    {
        /// <summary>
        /// Gets its configuration from the job context and a cancellation token instead of a
        /// configuration object and a job id.
        /// </summary>
        public ItemRetryUploader(IServiceJobContext jobContext, CancellationToken cancellationToken, IPriviNiaApiCommunicator apiCommunicator)
            : base(jobContext, cancellationToken, apiCommunicator, "Items") { }

        /// <summary>
        /// filterFailedOverride makes the registration carry FilterFailed in place of the
        /// configured stream mode.
        /// </summary>
        public override Task RunAsync() => UploadAsZipFiles(Item.Many(3), filterFailedOverride: true);
    }

    public class ItemDto { }

    /// <summary>
    /// This attribute links ItemRow to ItemDto, and it is how the processor finds ItemRow when
    /// given the name "ItemDto".
    /// </summary>
    [MapsFrom(typeof(ItemDto))]
    public class ItemRow { }

    /// <summary>A partner's upload processor as 014, 016, 019 and 023 write one.</summary>
    public class ItemUploadProcessor : UploadProcessorServiceRunner<ConfigBase>
    {
        public ItemUploadProcessor(ServiceConfigurationBase serviceConfiguration, IPriviNiaApiCommunicator apiCommunicator, Guid jobId)
            : base(serviceConfiguration, apiCommunicator, null, jobId, new ConnectorSdbContext("Data Source=sdb.test;Initial Catalog=Sdb", false)) { }

        public override Task RunAsync() => RunProcessor();
    }

    /// <summary>
    /// Unlike the SeltaZa host's context, both container getters always return null.
    /// </summary>
    public class JobContext : IServiceJobContext
    {
        public ServiceConfigurationBase Configuration { get; set; }
        public Guid JobId { get; } = Guid.NewGuid();
        public IConfigurable ConfigurationProvider => Configuration;
        public IOrganizationContext OrganizationContext => Configuration;
        public IServiceContext ServiceContext => Configuration;
        public IConfigurable JobRunConfigurationProvider => null;
        public IConfigurable JobSystemConfigurationProvider => null;
        public IConfigurableConnection JobConnectionConfigurationProvider => null;
        public IContainer GetContainer() => null;
        public ILifetimeScope GetLifetimeScope() => null;
    }

    /// <summary>The cloud API as the runners reach it: token, file upload, then the partner's SetUploadedFile.</summary>
    public class FakeCloud : HttpMessageHandler
    {
        /// <summary>
        /// Set by a test before the run. Both default to OK.
        /// </summary>
        public HttpStatusCode UploadStatus = HttpStatusCode.OK, RegisterStatus = HttpStatusCode.OK;
        /// <summary>
        /// Each entry holds the path, the file bytes for a multipart request, or the body text for
        /// anything else.
        /// </summary>
        public List<(string Path, byte[] File, string Json)> Requests { get; } = new List<(string, byte[], string)>();

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var path = request.RequestUri.PathAndQuery;
            // Single() takes the one part of a multipart body and throws if there are more.
            // Non-multipart bodies leave file null and are read as text.
            var file = request.Content is MultipartContent parts ? await parts.Single().ReadAsByteArrayAsync() : null;
            Requests.Add((path, file, file == null ? await request.Content.ReadAsStringAsync() : null));
            // Token paths get a fixed token. Paths containing api/Upload get UploadStatus with
            // file id 41. Everything else, such as SetUploadedFile, gets RegisterStatus with an
            // empty object.
            var (status, body) = path.EndsWith("api/token") ? (HttpStatusCode.OK, "{\"access_token\":\"t\"}")
                : path.Contains("api/Upload") ? (UploadStatus, "[{\"Id\":41}]")
                : (RegisterStatus, "{}");
            return new HttpResponseMessage(status) { Content = new StringContent(body, System.Text.Encoding.UTF8, "application/json"), RequestMessage = request };
        }
    }

    public class UploadRunnerTests
    {
        private readonly FakeCloud _cloud = new FakeCloud();

        /// <summary>
        /// Organization 7, an UploadThreshold of 2 rows per page and StreamUploadMode 1.
        /// </summary>
        private static ServiceConfigurationBase ServiceConfiguration() => new ServiceConfigurationBase
        {
            Organization = new Organization { Id = 7, OrganizationName = "Acme" },
            Configuration = "{\"UploadThreshold\":2,\"StreamUploadMode\":1}"
        };

        /// <summary>The job's container as the connector fills it for a partner runner.</summary>
        private IContainer Container<TRunner>()
        {
            var builder = new ContainerBuilder();
            var serviceConfiguration = ServiceConfiguration();
            builder.RegisterInstance(serviceConfiguration).As<ServiceConfigurationBase>();
            builder.RegisterInstance(new JobContext { Configuration = serviceConfiguration }).As<IServiceJobContext>();
            builder.Register(c => CancellationToken.None).As<CancellationToken>();
            var jobId = Guid.NewGuid();
            builder.Register(c => jobId).As<Guid>();
            // The HttpClient sends everything through FakeCloud, so no network is used.
            builder.RegisterInstance(new PriviNiaApiCommunicator(new HttpClient(_cloud),
                new ApiCredentialsConfig { Username = "u", Password = "p", RootUrl = "http://cloud.test/service/" },
                new Logger(typeof(UploadRunnerTests)))).As<IPriviNiaApiCommunicator>();
            builder.RegisterType<TRunner>().As<IServiceRunner>();
            return builder.Build();
        }

        private static async Task RunJob(IContainer container)
        {
            // The container is disposed whether the run succeeds or throws.
            using (container)
                await container.Resolve<IServiceRunner>().RunAsync();
        }

        [Fact]
        public async Task Stream_uploader_posts_a_zip_paged_by_threshold_then_registers_it_with_its_partner()
        {
            await RunJob(Container<ItemStreamUploader>());

            // The order is token, then file upload, then registration with the partner named by
            // the runner.
            Assert.Equal(new[] { "/partner/api/token", "/service/api/Upload?SID=0", "/service/api/Organization/7/Partners/Items/SetUploadedFile" },
                _cloud.Requests.Select(r => r.Path));
            var zip = _cloud.Requests[1].File;
            using (var archive = new ZipArchive(new MemoryStream(zip)))
            {
                // Worked example: five items paged by threshold 2 give entries named after each
                // page's start index, 0.json with 2 rows, 2.json with 2 and 4.json with 1.
                Assert.Equal(new[] { ("0.json", 2), ("2.json", 2), ("4.json", 1) },
                    archive.Entries.Select(e => (e.Name, JArray.Parse(new StreamReader(e.Open()).ReadToEnd()).Count)));
            }
            var cache = JObject.Parse(_cloud.Requests[2].Json);
            // Count 5 covers all pages. UploadFileId 41 is FakeCloud's reply, and SizeInBytes must
            // equal the uploaded zip's length.
            Assert.Equal(("Item", 5, 41, 7, zip.Length, (int) StreamUploadMode.SendDeltas),
                ((string) cache["ObjectName"], (int) cache["Count"], (int) cache["UploadFileId"], (int) cache["OrganizationId"], (int) cache["SizeInBytes"], (int) cache["StreamUploadMode"]));
        }

        [Fact]
        public async Task Job_context_uploader_registers_a_forced_retry_upload_as_FilterFailed()
        {
            await RunJob(Container<ItemRetryUploader>());

            var cache = JObject.Parse(_cloud.Requests.Last().Json);
            // The last request is the registration: three items marked FilterFailed through the
            // override.
            Assert.Equal(((int) StreamUploadMode.FilterFailed, 3), ((int) cache["StreamUploadMode"], (int) cache["Count"]));
        }

        [Theory]
        [InlineData(HttpStatusCode.InternalServerError, HttpStatusCode.OK, typeof(HttpRequestException), 2)]
        [InlineData(HttpStatusCode.OK, HttpStatusCode.BadRequest, typeof(HttpResponseException), 3)]
        public async Task Failed_file_upload_is_never_registered_and_a_rejected_registration_fails_the_job(
            HttpStatusCode uploadStatus, HttpStatusCode registerStatus, Type expected, int requests)
        {
            _cloud.UploadStatus = uploadStatus;
            _cloud.RegisterStatus = registerStatus;

            await Assert.ThrowsAsync(expected, () => RunJob(Container<ItemStreamUploader>()));

            Assert.Equal(requests, _cloud.Requests.Count);
        }

        [Fact]
        public async Task Table_upload_without_a_key_property_or_order_is_refused_before_anything_is_read()
        {
            using (var container = Container<ItemStreamUploader>())
            {
                var runner = (ItemStreamUploader) container.Resolve<IServiceRunner>();

                // Thrown before any read; the empty Requests below shows not even the token was
                // fetched.
                await Assert.ThrowsAsync<InvalidOperationException>(runner.UploadTable);
            }

            Assert.Empty(_cloud.Requests);
        }

        [Fact]
        public void Upload_processor_maps_an_uploaded_object_name_to_its_MapsFrom_target_type()
        {
            using (var container = Container<ItemUploadProcessor>())
            {
                var processor = (ItemUploadProcessor) container.Resolve<IServiceRunner>();

                // ItemDto resolves through MapsFrom to ItemRow; a name with no mapped type gives
                // null.
                var pair = processor.GetSourceTargetTypePair(nameof(ItemDto));
                Assert.Equal((typeof(ItemDto), typeof(ItemRow)), (pair.SourceType, pair.TargetType));
                Assert.Null(processor.GetSourceTargetTypePair("Unknown"));
            }
        }
    }

    /// <summary>
    /// OrganizationId and PartNumber are its two primary identifiers.
    /// </summary>
    public class Part : IServiceDatabaseObject
    {
        public int ServiceDbId { get; set; }
        public int? OriginalConformedObjectId { get; set; }
        [PrimaryIdentifier] public int OrganizationId { get; set; }
        [PrimaryIdentifier] public string PartNumber { get; set; }
        public DateTime CreatedUtc { get; set; }
        public DateTime ModifiedUtc { get; set; }
    }

    /// <summary>
    /// Inherits both of Part's identifiers and adds Title as a third.
    /// </summary>
    public class Note : Part
    {
        [PrimaryIdentifier] public string Title { get; set; }
    }

    public class RepositoryTests
    {
        /// <summary>
        /// A repository for organization 7 over a database context that these tests never open.
        /// </summary>
        private static ObjectRepositoryBase<T> Repository<T>() where T : class, IServiceDatabaseObject =>
            new ObjectRepositoryBase<T>(new Logger(typeof(RepositoryTests)), new ConnectorSdbContext("Data Source=sdb.test;Initial Catalog=Sdb", false),
                new ServiceConfigurationBase { Organization = new Organization { Id = 7 } }, null);

        [Fact]
        public void Repository_lookup_column_is_the_one_primary_identifier_besides_the_organization()
        {
            // Part has one identifier besides OrganizationId, which is PartNumber. Note has two
            // besides it, so the lookup throws a plain Exception.
            Assert.Equal("PartNumber", Repository<Part>().GetUniqueIdentifierColumn());
            Assert.Throws<Exception>(() => Repository<Note>().GetUniqueIdentifierColumn());
        }
    }
}
