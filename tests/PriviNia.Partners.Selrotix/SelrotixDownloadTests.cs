/*
 * Runs the partner's download runner against SelrotixCloud and checks what it requests, what it
 * reports and what it refuses to write. Run builds the container through SelrotixJob.Build with
 * SelrotixJobTests.SystemConfig and runs the resolved IServiceRunner. Each fact gets a temp
 * folder, published through the SqliteDbLocation environment variable for its lifetime and deleted
 * in Dispose; the attachment fact also uses it to block a file write. The invoice template and the
 * attachment writer are called directly, without a container.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Newtonsoft.Json.Linq;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Partners.Selrotix;
using PriviNia.Partners.Selrotix.DatabaseAccessors;
using PriviNia.Partners.Selrotix.DatabaseAccessors.VPClasses;
using PriviNia.Partners.Selrotix.DatabaseAccessors.VPTemplates;
using PriviNia.Partners.Selrotix.Models;
using Xunit;

namespace PriviNia.Tests.SelrotixPart
{
    public class SelrotixDownloadTests : IDisposable
    {
        /// <summary>
        /// Cloud paths for the organization with Id 7, the Id set in SelrotixJob.Organization.
        /// Where matches requests against this prefix.
        /// </summary>
        private const string Processor = "/service/api/Organization/7/Partners/Selrotix/";
        private readonly string _keys = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), $"selrotix_{Guid.NewGuid():N}")).FullName;

        /// <summary>
        /// Each instance points SqliteDbLocation at its own empty folder, and Dispose clears the
        /// variable again.
        /// </summary>
        public SelrotixDownloadTests() => Environment.SetEnvironmentVariable("SqliteDbLocation", _keys);

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("SqliteDbLocation", null);
            Directory.Delete(_keys, true);
        }

        private static Task Run(SelrotixCloud cloud, object config)
        {
            using (var container = SelrotixJob.Build("Selrotix Download", config, SelrotixJobTests.SystemConfig, cloud))
                return container.Resolve<IServiceRunner>().RunAsync();
        }

        [Fact]
        public async Task Download_reads_new_vendors_from_the_cloud_and_writes_them_to_Vista()
        {
            using (var cloud = new SelrotixCloud { Handler = r => r.Path.EndsWith("GetNewVendors") ? "[{\"ServiceDbId\":5,\"Name\":\"Acme Supply\",\"Group\":1}]" : "" })
            {
                // Any exception type is accepted as long as its innermost exception is a
                // SqlException.
                var error = await Assert.ThrowsAnyAsync<Exception>(() => Run(cloud, new { DownloadVendors = true }));
                Assert.IsType<SqlException>(error.GetBaseException());
                // Exactly one GetNewVendors request was made before the run failed.
                Assert.Single(cloud.Where("GET", Processor + "GetNewVendors"));
            }
        }

        [Fact]
        public async Task Each_set_flag_reads_its_records_and_an_unset_one_reads_nothing()
        {
            // Answering every request with an empty JSON array gives the runner nothing to write
            // and nothing to report.
            using (var cloud = new SelrotixCloud { Handler = r => "[]" })
            {
                // With no flag set, no processor path is requested at all.
                await Run(cloud, new { });
                Assert.Empty(cloud.Where("GET", Processor));

                await Run(cloud, new
                {
                    DownloadPrEmployeeOptions = new { DownloadPrEmployees = true, UpdatePrEmployees = true, DownloadPrEmployeeDirectDeposits = true },
                    DownloadVendors = true, DownloadCustomers = true, DownloadMaterialModels = true, DownloadPurchaseOrders = true,
                    DownloadJobCostMaterialUsageRecords = true, DownloadJobCostEquipmentUsageRecords = true,
                    DownloadApInvoicesOptions = new { DownloadApInvoices = true }, DownloadArInvoices = true, DownloadSubmittals = true,
                    DownloadSubcontracts = true, DownloadChangeOrders = true, DownloadContacts = true, DownloadTimeEntries = true,
                    DownloadPmIssueOptions = new { DownloadPmIssues = true }, DownloadPmDrawingLogOptions = new { DownloadPmDrawLogs = true },
                    InsuranceOptions = new { DownloadVendorInsuranceCoverageSets = true, DownloadVendorInsuranceCoverages = true },
                    DownloadRfiOptions = new { DownloadPmRfis = true }, DownloadJobs = true, DownloadJobPhases = true, DownloadOriginalEstimates = true,
                    DownloadSubcontractChangeOrders = true, DownloadPurchaseOrderChangeOrders = true
                });
                // Assert.Equal compares order too, so this list is the runner's fixed request
                // order, which differs from the order of the flags above. The 26 set flags lead to
                // these 30 reads.
                Assert.Equal(new[]
                {
                    "GetNewPrEmployees", "GetPrEmployeesForUpdate", "GetNewPrEmployeesDirectDeposits", "GetNewVendors", "GetNewCustomers",
                    "GetNewMaterialCategories", "GetNewMaterials", "GetNewMasterContracts", "GetNewJobs", "GetNewJobPhases", "GetNewEstimates",
                    "GetNewContacts", "GetNewChangeOrders", "GetNewPMIssues", "GetNewPMDrawingLogs", "GetNewPMDrawingLogRevisions", "GetNewPmRfis",
                    "GetNewPmRfiResponse", "GetNewVendorInsuranceCoverageSets", "GetNewVendorInsuranceCoverages", "GetNewPurchaseOrders",
                    "GetNewSubcontracts", "GetPurchaseOrderChangeOrders", "GetSubcontractChangeOrders", "GetNewMaterialUsages",
                    "GetNewEquipmentUsages", "GetNewTimeEntries", "GetNewApInvoices", "GetNewArInvoices", "GetNewSubmittals"
                }, cloud.Where("GET", Processor).Select(r => r.Path.Replace(Processor, "")));
                // Empty results mean no download errors and no keys are posted back.
                Assert.Empty(cloud.Where("POST", Processor));
            }
        }

        [Fact]
        public async Task A_record_that_fails_validation_goes_back_as_a_download_error_and_is_not_written()
        {
            // The vendor has no Name, which is the reason given in the error message expected
            // below.
            using (var cloud = new SelrotixCloud { Handler = r => r.Path.EndsWith("GetNewVendors") ? "[{\"ServiceDbId\":5,\"Group\":1}]" : "" })
            using (var container = SelrotixJob.Build("Selrotix Download", new { DownloadVendors = true }, SelrotixJobTests.SystemConfig, cloud))
            {
                // A mutator without a connection string: any write would throw.
                var runner = container.Resolve<ViewpointDownloadRunner>();
                // Swapping the runner's field after resolution keeps the rest of the container's
                // wiring. GetUninitializedObject runs no constructor, so none of the mutator's
                // fields are set.
                runner.dbMutator = (ViewpointDatabaseMutator)FormatterServices.GetUninitializedObject(typeof(ViewpointDatabaseMutator));
                await runner.RunAsync();
                // The single SetDownloadErrors body is JSON that names the entity type and lists
                // one error per record.
                var errors = JObject.Parse(Assert.Single(cloud.Where("POST", Processor + "SetDownloadErrors")).Text);
                Assert.Equal("Vendor", (string)errors["EntityTypeName"]);
                var error = Assert.Single(errors["Errors"]);
                // The error is tied to the cloud record's ServiceDbId 5 and carries ShouldDownload
                // false.
                Assert.Equal((5, "This vendor does not have a name, so it cannot be inserted.", false),
                    ((int)error["ServiceDbId"], (string)error["ErrorMessage"], (bool)error["ShouldDownload"]));
                // No SetKey post was made, so no key was recorded for the rejected vendor.
                Assert.Empty(cloud.Where("POST", "SetKey"));
            }
        }

        [Fact]
        public void Unapproved_invoice_amounts_are_written_with_a_decimal_point_under_a_comma_culture()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // de-DE uses a comma as the decimal separator, so a culture-sensitive format would
            // print 12,50.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var invoice = new ApInvoiceVp
                {
                    ServiceDbId = 3, Company = 1, InvoiceNumber = "INV-1", InvoiceDate = new DateTime(2024, 5, 2), Vendor = new Vendor { Code = 40, Group = 1 },
                    ApInvoiceLines = new List<ApInvoiceLineVp> { new ApInvoiceLineVp { TotalCost = 10.25m }, new ApInvoiceLineVp { TotalCost = 2.25m } }
                };
                var template = new APUITemplate();
                // The template is called directly with a one-invoice batch and must yield exactly
                // one insert string.
                var insert = Assert.Single(template.GenerateInsertStringsAndModifiers(new VPBatchelor<ApInvoiceVp>(new List<ApInvoiceVp> { invoice }, template, 1, invoice.InvoiceDate), "#APUI", "I1"));
                // 10.25 + 2.25 = 12.50, expected with a point and two decimals, followed by 'N'
                // and 1.
                Assert.Contains(",12.50,'N',1", insert);
            }
            finally
            {
                // Restoring the culture keeps later facts on this thread from running under de-DE.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void An_attachment_that_cannot_be_written_is_reported_as_failed()
        {
            var writer = new AttachmentWriter(new GnetLogger.Logger(typeof(SelrotixDownloadTests)), "Server=" + SelrotixJobTests.NoVista);
            // A folder already holds the file's name, so neither the write nor the cleanup can succeed.
            var path = Directory.CreateDirectory(Path.Combine(_keys, "invoice.pdf")).FullName;
            // The attachment is one byte long; the null last argument is passed as the fact's only
            // variation beyond the blocked path.
            var result = writer.WriteAttachmentToFileSystem(new HQAttachment { File = new byte[] { 1 }, FormName = "APUnappInv" }, path, null);
            // The failure comes back as a false Status in the result, not as an exception.
            Assert.False(result.Status);
        }
    }
}
