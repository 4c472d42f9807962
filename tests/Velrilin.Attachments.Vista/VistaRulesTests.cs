/*
 * Tests Vista attachment rules: config defaults, startup wiring of the explorer HTTP client, input
 * validation, month normalisation, reader preconditions, form error mapping, connection string
 * parsing, form defaults, cache writer reader selection and the filters a refresh sends to the
 * cloud. Job-level tests build a real container with VistaJob.BuildAsync over a FakeCloud, which
 * also serves as the HttpMessageHandler behind any client given to it. Through its Answer delegate
 * the test chooses each reply, and its Requests list records every call for later checks.
 * Form-level tests use FieldsForm to give the validators a ready active record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Autofac;
using GnetLogger;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.FormToolingV2;
using Velrilin.Attachments.Vista.gl.v2.transactions._Model;
using Velrilin.Attachments.Vista.shared.data_reader;
using Velrilin.Attachments.Vista.shared.data_reader.filters;
using Xunit;

namespace PriviNia.Tests.VistaAttachments
{
    public class VistaRulesTests
    {
        [Fact]
        public void Jc_cache_writer_config_starts_every_group_switched_off()
        {
            var api = new Velrilin.Attachments.Vista.jc.v2.CacheWriterConfig().ApiConfig;
            // The five Enable flags are ORed, so any one group switched on by default fails the
            // test.
            Assert.False(api.cost_adj_batches.Enable || api.progress_batches.Enable || api.progress_bat_entries.Enable || api.proj_batches.Enable || api.proj_bat_entries.Enable);
        }

        [Theory]
        [InlineData("http://cloud.test/api2/", "http://cloud.test/api/explorer/")]
        [InlineData("https://eu.velrilin.com/api2", "https://eu.velrilin.com/api/appnetwork/explorer/")]
        public async Task Startup_points_the_explorer_client_at_the_api_with_appnetwork_only_on_the_cloud_domain(string baseUrl, string explorerUrl)
        {
            var system = VistaJob.SystemConfig();
            // The base URL is overridden before the job is built, because the explorer client's
            // address is derived from it at startup.
            system["SystemInterfaceConfig"]["BaseVelrilinUrl"] = baseUrl;
            using var job = await VistaJob.BuildAsync("vista/gl/2 Cache Writer", new { }, system, new FakeCloud());
            // The named client is looked up by the interface's name, which is the key it is
            // registered under.
            var client = job.Container.Resolve<IHttpClientFactory>().CreateClient(nameof(Velrilin.Core.IAppNetworkExplorerClient));
            Assert.Equal(explorerUrl, client.BaseAddress.ToString());
        }

        [Theory]
        [InlineData("2023-04-15", "1000", false, "Mth")]
        [InlineData("2023-04-01", null, false, "GLAcct")]
        [InlineData("2023-04-01", "", false, "GLAcct")]
        [InlineData("2023-04-01", "1000", true, "")]
        public void Gl_transaction_refresh_wants_a_first_of_month_and_named_accounts(string mth, string account, bool valid, string field)
        {
            // A null account becomes an empty list, while "" becomes a list holding one empty
            // name. Both cases are expected to fail on GLAcct.
            var input = new TransactionRefreshCacheInput { Mth = mth, GLAcct = account == null ? new List<string>() : new List<string> { account } };
            // Validate returns a triple whose middle item, the message, is not checked here.
            var (isValid, _, property) = input.Validate();
            Assert.Equal((valid, field), (isValid, property));
        }

        [Fact]
        public void Lookback_period_starts_on_the_first_of_the_month_that_many_months_back()
        {
            // LookbackPeriod.None means no lower bound, so the start period is null.
            Assert.Null(new DataReaderLookbackPeriodConfig { LookbackPeriodFilter = LookbackPeriod.None }.GetLookbackStartPeriod());
            var back = DateTime.Now.AddMonths(-3);
            // The expected value is computed from the clock, so a run on 2024-05-20 expects
            // 2024-02-01.
            Assert.Equal(new DateTime(back.Year, back.Month, 1), new DataReaderLookbackPeriodConfig { LookbackPeriodFilter = LookbackPeriod.ThreeMonths }.GetLookbackStartPeriod());
        }

        [Fact]
        public void Batch_month_is_the_first_of_the_month_given()
        {
            // The implicit conversion from string drops the day, so 17 becomes the 1st. The string
            // form has no time zone offset.
            BatchMonth mth = "2024-03-17";
            Assert.Equal("2024-03-01T00:00:00", (string)mth);
            Assert.Equal(new DateTime(2024, 3, 1), (DateTime)mth);
        }

        [Fact]
        public void A_reader_without_a_connection_string_fails_before_reading()
        {
            // A connection string holding only a space counts as missing, as the expected message
            // shows.
            var config = new ViewpointSystemConfig { ConnectionString = " ", CompanyGroupConfigs = new GroupConfigurationSetUp { DefaultCompanies = new[] { 1 } } };
            var error = Assert.Throws<Exception>(() => new Velrilin.Attachments.Vista.gl.v2.company_parameters.DataReader(config, new Logger(GetType()), new PriviNia.Core.SystemInterface.CacheWriterObjectConfig()));
            Assert.Equal("No Viewpoint Connection String input.", error.Message);
        }

        [Fact]
        public void Form_validation_failures_go_back_as_a_bad_request_naming_each_field()
        {
            // Each ValidationResult becomes one error whose Source holds the property name. A
            // result without an ErrorMessage gets a fixed fallback text.
            var response = new[]
            {
                new ValidationResult { ValidatedPropertyName = "Vendor", ErrorMessage = "Vendor is on hold" },
                new ValidationResult { ValidatedPropertyName = "PayTerms" }
            }.ConvertToDefaultActionErrorResponse();

            Assert.Equal("BadRequest", response.Code.ToString());
            Assert.Equal(new[] { "Vendor: Vendor is on hold", "PayTerms: Vista did not provide an error message." },
                response.Errors.Select(e => e.Source.Single() + ": " + e.Text));
        }

        /// <summary>
        /// GetConnectionStringProps is static, so no service is built; the capitalised "User ID"
        /// key must still yield the user name.
        /// </summary>
        [Fact]
        public void Health_monitor_finds_the_user_of_a_connection_string_that_writes_user_id_in_capitals()
        {
            // The security checks look up the groups of this user in vDDSU.
            Assert.Equal("jdoe", Velrilin.Attachments.Vista.internal_api.v2.health_monitor.Services.Service.GetConnectionStringProps(
                "Server=s;Database=Viewpoint;User ID=jdoe;Password=p", Velrilin.Attachments.Vista.internal_api.v2.health_monitor.Services.Service.PropertyName.User));
        }

        [Fact]
        public void Sm_customer_delivered_to_another_address_without_a_delivery_method_gets_an_error_naming_it()
        {
            // DeliveryTo "O" with a null DeliveryMethod; the null value is marked as not set by
            // FieldsForm.
            var form = new FieldsForm((1, "DeliveryTo", "O"), (2, "DeliveryMethod", null));
            var errors = Velrilin.Attachments.Vista.sm.v2.customers._Validation.CustomerValidation.Validate(form, "N");
            // Single fails the test unless exactly one error comes back, and that error must name
            // DeliveryMethod.
            Assert.Equal("DeliveryMethod", errors.Single().Source.Single());
        }

        [Fact]
        public void Pr_time_entry_with_a_work_branch_defaults_the_unemployment_state_not_the_insurance_state()
        {
            // Home-state unemployment on, no single home address, a work branch with unemployment state CA and insurance state NV.
            var form = new FieldsForm((207, "UseHomeStateUnemp", "Y"), (520, "OneHomeAddress", "N"), (107, "UnempState", "CA"),
                (20, "WorkBranch", "B1"), (52, "HomeState", null), (58, "State", null), (124, "InsState", "NV"));
            // HomeState and State are null, so the expected CA can only come from the branch's
            // UnempState and not from InsState NV.
            Assert.Equal("CA", Velrilin.Attachments.Vista.pr.v2.time_batch_entries._Extensions.AddTimeBatchEntriesFormExtensions.GetDefaultUnempState(form));
        }

        [Fact]
        public async Task Viewpoint_cache_writer_uploads_batch_control_by_its_own_setting()
        {
            // Only HqBatchControlConfig is switched on, and only its UploadObject flag.
            using var job = await VistaJob.BuildAsync("Viewpoint Cache Writer", new { HqBatchControlConfig = new { UploadObject = true } }, VistaJob.SystemConfig(), new FakeCloud());
            var runner = job.Container.Resolve<PriviNia.Core.Plugins.ServiceRunner.IServiceRunner>();
            // ReaderObjects is a non-public property of the runner's base type, so it is read by
            // reflection.
            var readers = (IEnumerable<PriviNia.Core.SystemInterface.CacheHandlerInfo>)runner.GetType().BaseType
                .GetProperty("ReaderObjects", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(runner);
            // Single also proves that no other reader has UploadObject set.
            Assert.Equal(typeof(Velrilin.Attachments.Vista.CacheWriter.DataReaders.HQ.BatchDataReader), readers.Single(r => r.Config?.UploadObject == true).HandlerType);
        }

        [Fact]
        public async Task Jc_cost_detail_refresh_looks_up_the_cached_ids_of_its_date_range_only()
        {
            var cloud = new FakeCloud();
            // Cache record lookups get an empty Documents list and every other call gets an object
            // with Id 5, so the reader sees no cached records.
            cloud.Answer = (method, path, body) => (System.Net.HttpStatusCode.OK, path.EndsWith("/cache_records") ? new JObject { ["Documents"] = new JArray() } : new JObject { ["Id"] = 5 });
            using var job = await VistaJob.BuildAsync("vista/jc/2 Cache Writer", new { }, VistaJob.SystemConfig(), cloud);
            // The reader is built by hand so that its explorer client points at FakeCloud at the
            // address startup would give.
            var reader = new Velrilin.Attachments.Vista.jc.v2.cost_detail.DataReader(job.Container.Resolve<ViewpointSystemConfig>(), new Logger(GetType()), new Velrilin.Attachments.Vista.jc.v2.cost_detail.DataReaderConfig(),
                new Velrilin.Core.AppNetworkExplorerClient(new HttpClient(cloud) { BaseAddress = new Uri("http://cloud.test/api/explorer/") }), job.Container.Resolve<IHttpClientFactory>(), job.Container.Resolve<PriviNia.Core.IOrganizationContext>());

            await reader.GetKeyIdsOfCachedRecordsAsync(new Velrilin.Attachments.Vista.jc.v2.shared.refresh_cache.Input { JCCo = 1, StartDate = "2024-01-01", EndDate = "2024-02-01" });

            // Exactly one cache_records request must have been sent; its JSON body carries the
            // filter list.
            var filters = JObject.Parse(cloud.Requests.Single(r => r.Path.EndsWith("/cache_records")).Body)["filters"];
            // The range is start-inclusive and end-exclusive on PostedDate, with the company as an
            // equality filter. No other filter may appear.
            Assert.Equal(new[] { "JCCo Equal 1", "PostedDate GreaterThanOrEqual 2024-01-01", "PostedDate LessThan 2024-02-01" },
                filters.Select(f => $"{f["PropertyName"]} {f["Operator"]} {f["Value"]}"));
        }

        /// <summary>A form whose active record holds the given fields, as Add and the input would leave it.</summary>
        private class FieldsForm : Form
        {
            /// <summary>
            /// Every field gets a property with view "v", matching the form's ViewName, so lookups
            /// by view and column find it.
            /// </summary>
            public FieldsForm(params (int Seq, string Column, object Value)[] fields)
            {
                ViewName = "v";
                Properties = fields.Select(f => new FormProperty { Seq = f.Seq, ViewName = "v", ColumnName = f.Column }).ToArray();
                // The FormValue flag is true only for non-null values. Two fields with the same
                // Seq would make ToDictionary throw.
                ActiveRecord = fields.ToDictionary(f => f.Seq, f => new FormValue(f.Value, f.Value != null));
            }
        }
    }
}
