/*
 * Tests two rules of the connector. The first is DailyPayrollParser.ParsePayRate, which picks a
 * rate from an employee list and a pay-group list by pay type and the configured option. The
 * second is KeyManager's write-back of new record ids. It posts keys through HttpKeyWriter to the
 * FakeCloud, keeps nothing locally when the post succeeds, and keeps the key in a LocalKeyMananger
 * folder when posts fail.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using GnetLogger;
using Newtonsoft.Json.Linq;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Partners.Sage100Contractor;
using PriviNia.Partners.Sage100Contractor.ConfigModels;
using PriviNia.Partners.Sage100Contractor.Keys;
using PriviNia.Partners.Sage100Contractor.Parsers;
using Xunit;
using Models = PriviNia.Partners.Sage100Contractor.Models;

namespace PriviNia.Tests.Sage100ContractorPart
{
    public class Sage100RulesTests
    {
        /// <summary>
        /// Employee rates are 20/30/40 and group rates 15/25/35, so pay type 2 compares 30 with 25.
        /// The higher is 30, the lower and the group rate are 25, and DoNotCalculate gives null.
        /// </summary>
        [Theory]
        [InlineData(PayRateCalculationOptions.DoNotCalculate, null)]
        [InlineData(PayRateCalculationOptions.AlwaysUseEmployeeRate, "30")]
        [InlineData(PayRateCalculationOptions.UsePayGroupRateWhenExists, "25")]
        [InlineData(PayRateCalculationOptions.UseHigherRate, "30")]
        [InlineData(PayRateCalculationOptions.UseLowerRate, "25")]
        public void Daily_payroll_rate_follows_the_configured_option(PayRateCalculationOptions option, string expected)
        {
            // Pay type 2 (overtime) picks the second rate of each list.
            Assert.Equal(expected, DailyPayrollParser.ParsePayRate(new[] { "20", "30", "40" }, new[] { "15", "25", "35" }, 2, option));
        }

        [Fact]
        public void Pay_group_rate_falls_back_to_the_employee_rate_only_when_the_employee_has_no_group()
        {
            // new string[3] holds only nulls, so no group rate exists for pay type 2 and the
            // employee's "30" is used.
            Assert.Equal("30", DailyPayrollParser.ParsePayRate(new[] { "20", "30" }, new string[3], 2, PayRateCalculationOptions.UsePayGroupRateWhenExists));
        }

        [Fact]
        public async Task Downloader_write_back_posts_the_keys_and_keeps_them_locally_when_the_cloud_fails()
        {
            var dir = Path.Combine(Path.GetTempPath(), "s100keys_" + Guid.NewGuid().ToString("N"));
            try
            {
                var cloud = new FakeCloud();
                // Organization id 7 becomes the path segment of the posted URL checked below.
                var organization = new ServiceConfigurationBase { Organization = new Organization { Id = 7 } };
                var local = new LocalKeyMananger(dir);
                // One LocalKeyMananger instance is passed for both of the last two KeyManager
                // arguments.
                var keys = new KeyManager(new Logger(typeof(Sage100RulesTests)), new HttpKeyWriter(cloud.Api(), organization), local, local);
                var job = new Models.Job { ServiceDbId = 5, OrganizationId = 7 };
                // The batch pairs the record known by ServiceDbId 5 with its new company id
                // "1042".
                var batch = new[] { new Sage100ContractorDownloaderConnector.SdbResponseBatchItem<Models.Job> { Sage100Object = job, NewId = "1042", StatusMessage = new XElement("Message", "ok") } };

                await keys.WriteKeys(batch);
                // Single also requires exactly one SetSdbResponse request to have been made.
                var post = cloud.Requests.Single(r => r.Path.Contains("SetSdbResponse"));
                Assert.EndsWith("/api/Organization/7/Partners/Sage100Contractor/SetSdbResponseBatch", post.Path);
                var response = JObject.Parse(post.Body)["SdbResponses"].Single();
                // EntityTypeName is expected as the model's type name, "Job", beside ServiceDbId 5
                // and the new id.
                Assert.Equal(("Job", 5, "1042"), ((string)response["EntityTypeName"], (int)response["ServiceDbId"], (string)response["Id"]));
                // After a successful post the key is not kept locally, so FindKey finds nothing.
                Assert.Null(await keys.FindKey(job));

                // The cloud refuses: the key lands in the local store, where the next run finds it
                // and resends it instead of inserting the record again.
                cloud.FailPosts = true;
                await keys.WriteKey(job, "1042", null, null);
                Assert.Equal("1042", await keys.FindKey(job));
            }
            finally
            {
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
            }
        }
    }
}
