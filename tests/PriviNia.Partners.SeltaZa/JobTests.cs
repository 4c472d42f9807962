/*
 * Tests the SeltaZa part's service runners against a LocalServer that stands in for the cloud API.
 * Each test uses SeltaZaJob to build a job container from a runner name and an anonymous
 * configuration object. It then resolves or runs the runner and checks the recorded requests, the
 * files written or the exception raised. Where a step needs SQL Server, the test lets the job fail
 * there and checks only what was sent before it. The nested Uploader exposes the protected zip
 * upload so it can be called directly with a page of rows.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Autofac;
using Newtonsoft.Json.Linq;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Partners.SeltaZa;
using PriviNia.Partners.SeltaZa.RemoteDatabase;
using Xunit;

namespace PriviNia.Tests.SeltaZaPart
{
    public class JobTests
    {
        /// <summary>
        /// Expected ServiceName of every [ServiceRunner] type in the part. The first test compares
        /// this list with the assembly, so adding or renaming a runner means changing it here too.
        /// </summary>
        private static readonly string[] Jobs =
        {
            "SeltaZa Conformed Synchronizer", "SeltaZa Downloader - Cloud Service", "SeltaZa Downloader - Connector Service",
            "SeltaZa Service Synchronizer", "SeltaZa Upload Processor", "SeltaZa Uploader - Cloud Service", "SeltaZa Uploader - Connector Service"
        };

        [Fact]
        public void Every_job_of_the_part_resolves_from_the_container_the_connector_builds()
        {
            // Types without the attribute give null and are dropped. Both sides are sorted before
            // comparing, so order does not matter but duplicates and missing names do.
            var names = SeltaZaJob.Part.GetTypes().Select(t => t.GetCustomAttribute<ServiceRunnerAttribute>()?.ServiceName).Where(n => n != null);
            Assert.Equal(Jobs.OrderBy(n => n), names.OrderBy(n => n));

            // Every request gets status 200 with an empty JSON array, so any runner that calls the
            // cloud while being built receives an empty list.
            using (var cloud = new LocalServer(r => (200, "[]")))
            {
                // The upload processor is left out of this loop because resolving it needs a
                // database. It is checked on its own below.
                foreach (var name in Jobs.Where(n => n != "SeltaZa Upload Processor"))
                    using (var container = SeltaZaJob.Build(name, null, cloud))
                        Assert.IsType(SeltaZaJob.RunnerType(name), container.Resolve<IServiceRunner>());

                // The upload processor makes its service database context as it is built, which
                // reads the connector's PartialConnectionString and opens SQL Server: here it stops there.
                using (var container = SeltaZaJob.Build("SeltaZa Upload Processor", null, cloud))
                    Assert.Contains("partial connection string", Assert.ThrowsAny<Exception>(() => container.Resolve<IServiceRunner>()).GetBaseException().Message);
            }
        }

        [Fact]
        public async Task Connector_downloader_writes_the_queued_scale_tickets_to_one_csv_per_plant()
        {
            // Three queued tickets: two for plant P1 and one for P2. T-1 carries a date, a true
            // COD flag and a price, T-2 has none of these, and T-3 has a false COD flag.
            const string tickets = "[{\"ServiceDbId\":1,\"Plant_Id\":\"P1\",\"Ticket_Number\":\"T-1\",\"Customer_Code\":\"C1\",\"Ticket_Date\":\"2024-03-07T14:05:00\",\"COD_Flag\":true,\"Sell_Price\":12.5}," +
                                   "{\"ServiceDbId\":2,\"Plant_Id\":\"P1\",\"Ticket_Number\":\"T-2\",\"Customer_Code\":\"C1\"}," +
                                   "{\"ServiceDbId\":3,\"Plant_Id\":\"P2\",\"Ticket_Number\":\"T-3\",\"Customer_Code\":\"C2\",\"COD_Flag\":false}]";
            var dir = SeltaZaJob.TempDir();
            // Only the scale-ticket download path returns the tickets. Any other request gets 404
            // with an empty body.
            using (var cloud = new LocalServer(r => r.Path.EndsWith("/Partners/SeltaZa/ScaleTicketDownload") ? (200, tickets) : (404, "")))
            {
                // Ticket generation is on and split by plant, with output going to the fresh temp
                // directory. SeltaZaJob.Configuration serializes this object to the JSON
                // configuration.
                await SeltaZaJob.RunAsync("SeltaZa Downloader - Connector Service",
                    new { DownloadCsvScaleTicketsImport = new { Generate = true, SeparateByPlant = true, FilePath = dir } }, cloud);
            }

            // Single() requires exactly one file per plant. The wildcard covers whatever the name
            // carries after ScaleTickets-.
            var plant1 = File.ReadAllLines(Directory.GetFiles(dir, "Plant-P1-ScaleTickets-*.csv").Single());
            var plant2 = File.ReadAllLines(Directory.GetFiles(dir, "Plant-P2-ScaleTickets-*.csv").Single());
            // Two lines for two P1 tickets, so the file has no header row.
            Assert.Equal(2, plant1.Length);
            // Worked example: Ticket_Date 2024-03-07T14:05:00 is expected as 030724 (month, day,
            // two-digit year) and 1405 (hour, minute). Two empty fields sit between the customer
            // code and the date, and Sell_Price 12.5 comes in the tenth field.
            Assert.StartsWith("P1,T-1,C1,,,030724,1405,,,12.5,", plant1[0]);
            // The column at index 25 starts with Y for a ticket whose COD_Flag is true. The P2
            // check below expects N for false.
            Assert.Equal('Y', plant1[0].Split(',')[25][0]);
            Assert.StartsWith("P2,T-3,C2,", Assert.Single(plant2));
            Assert.Equal('N', plant2[0].Split(',')[25][0]);
        }

        [Fact]
        public async Task Connector_downloader_reads_the_queued_customers_then_opens_the_spectrum_database()
        {
            // Ticket CSV generation is off and customer download is on. The connection string
            // points at port 1 on the loopback address with a two-second connect timeout, so the
            // failing connect returns quickly.
            var config = new
            {
                DownloadCsvScaleTicketsImport = new { Generate = false }, DownloadCustomers = true,
                ConnectionString = "Data Source=127.0.0.1,1;Initial Catalog=Spectrum;User ID=u;Password=p;Connect Timeout=2"
            };
            using (var cloud = new LocalServer(r => (200, "[{\"ServiceDbId\":5,\"Code\":\"C9\",\"Name\":\"Acme\"}]")))
            {
                // No SQL Server here: the job stops where it opens the Spectrum database.
                await Assert.ThrowsAnyAsync<Exception>(() => SeltaZaJob.RunAsync("SeltaZa Downloader - Connector Service", config, cloud));
                // The run has thrown, yet the customer download GET is already recorded. This
                // shows customers are read before the database is opened. The path carries
                // organization 7 from SeltaZaJob.Configuration.
                Assert.Contains(cloud.Requests, r => r.Method == "GET" && r.Path.EndsWith("/api/Organization/7/Partners/SeltaZa/CustomerDownload"));
            }
        }

        [Fact]
        public async Task Connector_downloader_with_no_queued_scale_tickets_goes_on_to_the_customers()
        {
            // Ticket generation is on without SeparateByPlant, customer download is on, and no
            // connection string is set.
            var config = new { DownloadCsvScaleTicketsImport = new { Generate = true, FilePath = SeltaZaJob.TempDir() }, DownloadCustomers = true };
            using (var cloud = new LocalServer(r => (200, "[]")))
            {
                // The run must finish without throwing: both downloads return empty lists, and the
                // customer download is still requested after the empty ticket queue.
                await SeltaZaJob.RunAsync("SeltaZa Downloader - Connector Service", config, cloud);
                Assert.Contains(cloud.Requests, r => r.Method == "GET" && r.Path.EndsWith("/api/Organization/7/Partners/SeltaZa/CustomerDownload"));
            }
        }

        [Fact]
        public async Task Service_synchronizer_with_no_sync_switched_on_runs_no_step()
        {
            // LocalServer answers the token itself, and every other call would get 500. The test
            // relies on the run completing without an exception.
            using (var cloud = new LocalServer(r => (500, "")))
                await SeltaZaJob.RunAsync("SeltaZa Service Synchronizer", new { CustomerSyncOptions = new { Sync = false } }, cloud);
        }

        /// <summary>
        /// Gives the test a public way into the protected UploadAsZipFiles. Each instance gets a
        /// fresh job id.
        /// </summary>
        private class Uploader : SeltaZaUploaderConnector
        {
            public Uploader(ServiceConfigurationBase configuration, IPriviNiaApiCommunicator api) : base(configuration, api, Guid.NewGuid()) { }
            public Task Upload(object[] objects) => UploadAsZipFiles(objects);
        }

        [Fact]
        public async Task Uploader_posts_a_page_as_a_zip_file_then_registers_it_with_the_object_processor()
        {
            // Any path containing "Upload" gets an array with Id 55. This includes
            // SetUploadedFile, since that name contains "Upload" too. Every other path gets an
            // empty object.
            using (var cloud = new LocalServer(r => r.Path.Contains("Upload") ? (200, "[{\"Id\":55}]") : (200, "{}")))
            {
                var uploader = new Uploader(SeltaZaJob.Configuration("SeltaZa Uploader - Connector Service", new { CompanyCode = "U01" }), SeltaZaJob.Api(cloud));
                await uploader.Upload(new object[] { new VN_VENDOR_MASTER_MC { Company_Code = "U01", Vendor_Code = "V1" }, new VN_VENDOR_MASTER_MC { Company_Code = "U01", Vendor_Code = "V2" } });

                // Single() requires exactly one registration for the one page of two rows.
                var register = cloud.Requests.Single(r => r.Method == "POST" && r.Path.EndsWith("/api/Organization/7/Partners/SeltaZa/SetUploadedFile"));
                var cache = JObject.Parse(register.Text);
                // ObjectName is the row type's name, UploadFileId 55 comes from the server's
                // reply, Count is the two rows, and OrganizationId 7 comes from the configuration.
                Assert.Equal(("VN_VENDOR_MASTER_MC", 55, 2, 7), ((string) cache["ObjectName"], (int) cache["UploadFileId"], (int) cache["Count"], (int) cache["OrganizationId"]));
                // No stream mode is set in this configuration, and the registration is expected to
                // carry SendDeltas.
                Assert.Equal((int) StreamUploadMode.SendDeltas, (int) cache["StreamUploadMode"]);

                // An empty page (every row filtered out) posts nothing.
                var before = cloud.Requests.Count;
                await uploader.Upload(new object[0]);
                // An unchanged count means not even a token request was made for the empty page.
                Assert.Equal(before, cloud.Requests.Count);
            }
        }
    }
}
