/*
 * Drives the connector's jobs by their service names through Sage100Job and checks what each one
 * does. The first test compares every ServiceRunner-attributed type in Sage100Job.Part with a
 * fixed list, then resolves each runner from the Autofac container that Sage100Job.Build makes.
 * Other tests run jobs through RunAsync against a FakeCloud that answers GETs from its Gets table
 * and records each request. They also check the mapper's field conversions and the upload
 * processor's type lookup. The cache-writer filter tests reach the filter type by its full name
 * through reflection. Each gives the filter its own temp folder and deletes it in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Autofac;
using GnetLogger;
using Newtonsoft.Json.Linq;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.UniApiModels;
using PriviNia.Core.UniApiModels.TimeTracking;
using PriviNia.Partners.Sage100Contractor;
using PriviNia.Partners.Sage100Contractor.CacheWriter;
using Xunit;
using Db = PriviNia.Partners.Sage100Contractor.Database.DatabaseModels;
using Models = PriviNia.Partners.Sage100Contractor.Models;

namespace PriviNia.Tests.Sage100ContractorPart
{
    public class Sage100JobTests
    {
        private static readonly string[] Jobs =
        {
            "Sage 100 Universal Service", "Sage100CRE Action Processor", "Sage100Contractor Conformed Synchronizer",
            "Sage100Contractor Downloader - Connector Service", "Sage100Contractor Service Synchronizer",
            "Sage100Contractor Upload Processor", "Sage100Contractor-v1 Cache Writer", "torvania > Sage100CRE Event Processor",
            Sage100StreamUploader.ServiceName
        };

        [Fact]
        public void Every_job_of_the_part_resolves_from_the_container_the_connector_builds()
        {
            // A type without the attribute gives null and is dropped, so names has one entry per
            // attributed type. Two types sharing a name would make the counts differ and fail the
            // check.
            var names = Sage100Job.Part.GetTypes().Select(t => t.GetCustomAttribute<ServiceRunnerAttribute>()?.ServiceName).Where(n => n != null);
            // Both sides are sorted, so the order GetTypes returns does not matter, but counts and
            // spelling must match exactly.
            Assert.Equal(Jobs.OrderBy(n => n), names.OrderBy(n => n));

            // Each job gets a fresh container built with a null configuration and a new FakeCloud,
            // and is disposed after its check. Assert.IsType needs the exact type RunnerType
            // returns, not a subtype.
            foreach (var name in Jobs.Where(n => n != "Sage100Contractor Upload Processor"))
                using (var container = Sage100Job.Build(name, null, new FakeCloud()))
                    Assert.IsType(Sage100Job.RunnerType(name), container.Resolve<IServiceRunner>());

            // The upload processor builds its service database context as it is made, which reads
            // the connector's PartialConnectionString and opens SQL Server: here it stops there.
            using (var container = Sage100Job.Build("Sage100Contractor Upload Processor", null, new FakeCloud()))
                Assert.Contains("partial connection string", Assert.ThrowsAny<Exception>(() => container.Resolve<IServiceRunner>()).GetBaseException().Message);
        }

        /// <summary>
        /// Each job passes if RunAsync completes without throwing, with a null configuration and no
        /// canned responses.
        /// </summary>
        [Fact]
        public async Task Jobs_with_nothing_to_do_in_the_company_database_run_to_completion()
        {
            // The universal service and the two action/event processors only log; a service
            // synchronizer with no record kind switched on runs no step.
            foreach (var name in new[] { "Sage 100 Universal Service", "Sage100CRE Action Processor", "torvania > Sage100CRE Event Processor", "Sage100Contractor Service Synchronizer" })
                await Sage100Job.RunAsync(name, null, new FakeCloud());
        }

        [Fact]
        public async Task Conformed_synchronizer_refuses_cost_codes_and_job_cost_codes_together_before_any_step()
        {
            // An anonymous object serves as the job configuration, and switching both Sync flags
            // on is what triggers the refusal.
            var config = new { CostCodeOptions = new { Sync = true }, JobCostCodeOptions = new { Sync = true } };
            // Assert.ThrowsAsync<Exception> matches the exact type, so a subclass of Exception
            // thrown here would fail the test.
            var e = await Assert.ThrowsAsync<Exception>(() => Sage100Job.RunAsync("Sage100Contractor Conformed Synchronizer", config, new FakeCloud()));
            Assert.Contains("Only one of these may be active", e.Message);
        }

        [Fact]
        public async Task Downloader_reads_the_records_queued_for_download_then_opens_the_company_database()
        {
            var cloud = new FakeCloud();
            // Gets maps a request path to the body returned for a GET. Here it holds one queued
            // employee with ServiceDbId 5 and Download set.
            cloud.Gets["/Partners/Sage100Contractor/EmployeeDownload"] = "[{\"ServiceDbId\":5,\"Download\":true,\"LastName\":\"Ng\"}]";
            // The test expects the run to fail with InvalidOperationException at the step that
            // opens the company database.
            var config = new { EmployeeDownload = new { Download = true }, Sage100ContractorDbConnectionString = "" };

            // No SQL Server here: the job stops where it opens the company database.
            await Assert.ThrowsAsync<InvalidOperationException>(() => Sage100Job.RunAsync("Sage100Contractor Downloader - Connector Service", config, cloud));
            // The recorded GET shows the download list was fetched before the failing database
            // step.
            Assert.Contains(cloud.Requests, r => r.Method == "GET" && r.Path.EndsWith("/Partners/Sage100Contractor/EmployeeDownload"));
        }

        [Fact]
        public void Upload_processor_stores_each_uploaded_model_as_the_service_database_type_of_that_name()
        {
            // The name "Job" is expected to resolve to Models.Job as both source and target type.
            var pair = Sage100UploadProcessor.GetSourceTargetTypePairStatic("Job");
            Assert.Equal((typeof(Models.Job), typeof(Models.Job)), (pair.SourceType, pair.TargetType));
            // An unknown model name throws a plain Exception whose message starts with the match
            // count, here 0.
            var e = Assert.Throws<Exception>(() => Sage100UploadProcessor.GetSourceTargetTypePairStatic("Gadget"));
            Assert.StartsWith("Found 0 matches", e.Message);
        }

        [Fact]
        public void Stream_uploader_keys_company_rows_by_the_numbers_the_upload_processor_looks_them_up_by()
        {
            var mapper = Sage100ContractorMapper.GetMapper();

            // Recnum "1042" is expected as both Id and ObjectRef, with Name and ClientRef copied
            // unchanged.
            var job = mapper.Map<Models.Job>(new Db.Job { Recnum = "1042", Name = "Main St", ClientRef = "7" });
            Assert.Equal(("1042", "1042", "Main St", "7"), (job.Id, job.ObjectRef, job.Name, job.ClientRef));

            // The subaccount id joins ControlAccount and RecordNumber with a hyphen: 4000 and 10
            // give "4000-10".
            var subaccount = mapper.Map<Models.LedgerSubaccount>(new Db.LedgerSubaccount { ControlAccount = 4000, RecordNumber = 10 });
            Assert.Equal("4000-10", subaccount.Id);

            // Numeric RecordNum 88 and JobId 1042 come out as the strings "88" and "1042", and
            // Description lands in Desc.
            var invoice = mapper.Map<Models.ArInvoice>(new Db.ArInvoice { RecordNum = 88, JobId = 1042, Description = "Draw 3", InvoiceTotal = 12.5m });
            // The line's RecordNum becomes ParentArInvoiceRef, which ties it to the invoice whose
            // Id is also "88". LineNum 2 becomes LineID "2", and Price becomes UnitPrice.
            var line = mapper.Map<Models.ArInvoiceLine>(new Db.ArInvoiceLineItem { RecordNum = 88, LineNum = 2, Price = 3m });
            Assert.Equal(("88", "1042", "Draw 3", 12.5m), (invoice.Id, invoice.__JobRefId, invoice.Desc, invoice.InvoiceTotal));
            Assert.Equal(("88", "2", 3m), (line.ParentArInvoiceRef, line.LineID, line.UnitPrice));
        }

        [Fact]
        public void Universal_time_entry_becomes_a_daily_payroll_with_its_pay_type_number()
        {
            // Every field is expected as a string: the date as "2024-03-05", 7.5 hours as "7.5"
            // and PayType.Standard as "1".
            var payroll = Sage100ContractorMapper.GetMapper().Map<Models.DailyPayroll>(new TimeEntry
            {
                Employee = "12", Job = "1042", CostCode = "1.000", Date = new DateTime(2024, 3, 5), Hours = 7.5m, PayType = PayType.Standard, Notes = "Framing"
            });
            Assert.Equal(("12", "1042", "1.000", "2024-03-05", "7.5", "1", "Framing"),
                (payroll.EmployeeRef, payroll.JobRef, payroll.CostCodeRef, payroll.WorkDate, payroll.Duration, payroll.PayType, payroll.Desc));
        }

        [Fact]
        public void Cache_writer_filter_passes_new_and_changed_records_only()
        {
            // A unique folder per test keeps the filters' hash stores apart, so runs cannot see
            // one another's hashes.
            var dir = Path.Combine(Path.GetTempPath(), "s100cache_" + Guid.NewGuid().ToString("N"));
            try
            {
                var filterType = Sage100Job.Part.GetType("PriviNia.Partners.Sage100Contractor.CacheWriter.Sage100ContractorCacheWriterFilter");
                // The constructor takes a logger, the organization id 7 and the folder holding the
                // hash store.
                var filter = Activator.CreateInstance(filterType, new Logger(typeof(Sage100JobTests)), 7, dir);
                // The overload is picked by its exact parameter types: the records, the names of
                // their key properties and a table name.
                var filterOut = filterType.GetMethod("FilterOutUnchanged", new[] { typeof(System.Collections.Generic.IEnumerable<object>), typeof(System.Collections.Generic.IEnumerable<string>), typeof(string) });
                // Each call keys records by "recnum" under table "jobs", and ToArray enumerates
                // the result before the next call.
                Func<object[], object[]> run = records =>
                    ((System.Collections.Generic.IEnumerable<object>)filterOut.Invoke(filter, new object[] { records, new[] { "recnum" }, "jobs" })).ToArray();

                // On the first run the store is empty, so both records are new and both pass.
                Assert.Equal(2, run(new object[] { new { recnum = 1, name = "A" }, new { recnum = 2, name = "B" } }).Length);
                // Record 1 is unchanged and record 2 changes its name from "B" to "B2", so only
                // record 2 should pass.
                var second = run(new object[] { new { recnum = 1, name = "A" }, new { recnum = 2, name = "B2" } });
                Assert.Equal("B2", JObject.FromObject(second.Single())["name"].ToString());
            }
            finally
            {
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void Cache_writer_filters_of_two_organizations_each_keep_their_own_hashes()
        {
            var dir = Path.Combine(Path.GetTempPath(), "s100cache_" + Guid.NewGuid().ToString("N"));
            try
            {
                var filterType = Sage100Job.Part.GetType("PriviNia.Partners.Sage100Contractor.CacheWriter.Sage100ContractorCacheWriterFilter");
                // Organizations 7 and 8 share one folder, and the test checks that their hashes
                // stay separate.
                var first = Activator.CreateInstance(filterType, new Logger(typeof(Sage100JobTests)), 7, dir);
                var second = Activator.CreateInstance(filterType, new Logger(typeof(Sage100JobTests)), 8, dir);
                var filterOut = filterType.GetMethod("FilterOutUnchanged", new[] { typeof(System.Collections.Generic.IEnumerable<object>), typeof(System.Collections.Generic.IEnumerable<string>), typeof(string) });
                Func<object, object[], object[]> run = (filter, records) =>
                    ((System.Collections.Generic.IEnumerable<object>)filterOut.Invoke(filter, new object[] { records, new[] { "recnum" }, "jobs" })).ToArray();

                // Organization 8 records its hash first. Organization 7's record 1 still passes on
                // the next line as new, showing 8's hashes do not count for 7.
                Assert.Single(run(second, new object[] { new { recnum = 9, name = "Z" } }));
                Assert.Single(run(first, new object[] { new { recnum = 1, name = "A" } }));
                // The first organization's record is unchanged, so its second run passes nothing.
                Assert.Empty(run(first, new object[] { new { recnum = 1, name = "A" } }));
            }
            finally
            {
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void Cache_writer_filter_leaves_an_unchanged_record_undeleted()
        {
            var dir = Path.Combine(Path.GetTempPath(), "s100cache_" + Guid.NewGuid().ToString("N"));
            try
            {
                var filterType = Sage100Job.Part.GetType("PriviNia.Partners.Sage100Contractor.CacheWriter.Sage100ContractorCacheWriterFilter");
                var filter = Activator.CreateInstance(filterType, new Logger(typeof(Sage100JobTests)), 7, dir);
                var filterOut = filterType.GetMethod("FilterOutUnchanged", new[] { typeof(System.Collections.Generic.IEnumerable<object>), typeof(System.Collections.Generic.IEnumerable<string>), typeof(string) });
                Func<object[], object[]> run = records =>
                    ((System.Collections.Generic.IEnumerable<object>)filterOut.Invoke(filter, new object[] { records, new[] { "recnum" }, "jobs" })).ToArray();

                // Record 2 changes between the runs while record 1 stays the same, which sets up
                // the deleted-flag check.
                run(new object[] { new { recnum = 1, name = "A" }, new { recnum = 2, name = "B" } });
                run(new object[] { new { recnum = 1, name = "A" }, new { recnum = 2, name = "B2" } });

                // The test expects organization 7's hashes in table UploadHashs7. No row should
                // carry Deleted = 1 after the second run, including unchanged record 1. SQLite's
                // COUNT comes back as a long, hence the 0L.
                using (var conn = (System.Data.SQLite.SQLiteConnection)filterType.GetMethod("GetOpenConnection").Invoke(filter, null))
                using (var cmd = new System.Data.SQLite.SQLiteCommand("SELECT COUNT(*) FROM UploadHashs7 WHERE Deleted = 1", conn))
                    Assert.Equal(0L, (long)cmd.ExecuteScalar());
            }
            finally
            {
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
            }
        }
    }
}
