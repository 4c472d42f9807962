/*
 * Exercises the CreateApInvoices command end to end and in pieces. Each fact gets its own temp
 * folder with two routing catalogs and an ApData folder; the constructor creates them and Dispose
 * deletes the folder with its contents. Run builds a container through Sage300CreJob.BuildCommand,
 * resolves the command, requires validation to pass and only then executes it, so bad input fails
 * as an assertion rather than as an execute result. The validation fact constructs the command
 * directly with a CommandContext, and the CSV fact drives CsvHelper with the partner's class maps
 * and no container at all.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using CsvHelper;
using PriviNia.Core.Commands;
using PriviNia.Partners.Sage300Cre.Commands;
using PriviNia.Partners.Sage300Cre.ConfigModels;
using PriviNia.Partners.Sage300Cre.Models.FlatFile;
using PriviNia.Partners.Sage300Cre.XmlMessagingApi.ApMessagingModels;
using Xunit;

namespace PriviNia.Tests.Sage300CrePart
{
    /// <summary>
    /// The "Create Ap Invoices" command against the Sage.Messaging stand-in (stubs/Sage300CreSdk):
    /// routing catalogs and the company data folder live in a temp folder.
    /// </summary>
    public class Sage300CreCommandTests : IDisposable
    {
        /// <summary>
        /// A GUID in "N" form gives each fact instance a folder of its own, so repeated or parallel
        /// runs never share files.
        /// </summary>
        readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), $"s300cmd_{Guid.NewGuid():N}")).FullName;
        string ApData => Path.Combine(_dir, "ApData");

        public Sage300CreCommandTests()
        {
            Directory.CreateDirectory(ApData);
            // The output file name asserted in the posting fact begins with this catalog's Library
            // value.
            File.WriteAllText(Path.Combine(_dir, "AP.xml"), "<RoutingCatalog><Target ID='APPost' MessageId='Post' Library='APMessaging' /></RoutingCatalog>");
            File.WriteAllText(Path.Combine(_dir, "GL.xml"), "<RoutingCatalog><Target ID='GLPost' MessageId='Post' Library='GLMessaging' /></RoutingCatalog>");
        }

        public void Dispose() => Directory.Delete(_dir, true);

        /// <summary>
        /// All three data connection settings point at ApData, so whatever the command writes lands
        /// in the one folder the facts inspect. BuildCommand serializes this object to JSON and
        /// reads it back as the partner's config type.
        /// </summary>
        object SystemConfig() => new
        {
            Sage300XmlApiConfig = new
            {
                AccountsPayableKey = "AP-KEY", ApTargetsUrl = Path.Combine(_dir, "AP.xml"), ApDataConnectionUrl = ApData, DataConnectionUrl = ApData,
                GlTargetsUrl = Path.Combine(_dir, "GL.xml"), GlDataConnectionUrl = ApData, User = "sage", Password = "secret"
            }
        };

        /// <summary>
        /// The one invoice's amount equals its one distribution line's amount. Passing a null
        /// vendor is how the posting fact builds its refused batch.
        /// </summary>
        static object Batch(string id, string vendor) => new
        {
            ID = id, ApplicationOfOrigin = "AP",
            InvoiceList = new[] { new { ID = "INV-1", Vendor = vendor, Amount = "100.00", DistributionList = new[] { new { Amount = "100.00", ExpenseAccount = "50-5100" } } } }
        };

        async Task<SystemCommandResult> Run(object batch)
        {
            using (var container = Sage300CreJob.BuildCommand(typeof(CreateApInvoices), batch, SystemConfig()))
            {
                var command = container.Resolve<CreateApInvoices>();
                // Requiring an empty error list here keeps invalid input from ever reaching
                // ExecuteAsync.
                Assert.Empty(await command.ValidateAsync(CancellationToken.None));
                return await command.ExecuteAsync(CancellationToken.None);
            }
        }

        [Fact]
        public async Task Create_ap_invoices_posts_the_batch_to_sage_and_reports_a_refused_one_as_a_bad_partner_request()
        {
            var posted = await Run(Batch("B7", "V1"));
            Assert.Equal(SystemCommandRequestResultType.Succeeded, posted.Status);
            // Success is judged by the posted file, which carries the batch ID B7 in its name.
            Assert.True(File.Exists(Path.Combine(ApData, "APMessaging-Batch-B7.xml")));

            // Sage refuses an invoice without a vendor; nothing is posted.
            var refused = await Run(Batch("B8", null));
            // The refused run still returns a result carrying a response; it does not throw.
            Assert.Equal(SystemCommandRequestResultType.BadRequestToPartnerApi, refused.Status);
            Assert.NotNull(refused.Response);
            Assert.False(File.Exists(Path.Combine(ApData, "APMessaging-Batch-B8.xml")));
        }

        [Fact]
        public async Task Validation_reports_every_missing_setting_and_bad_batch_field_together()
        {
            // "B1234567890" has 11 characters, one over the limit in the message checked below.
            // "APX" differs from the "AP" that the posting batches use, and InvoiceList is left
            // null.
            var batch = new Batch { ID = "B1234567890", ApplicationOfOrigin = "APX" };
            // Only User and ApTargetsUrl are set, yet the expected list names exactly four missing
            // settings, so validation does not demand every setting.
            var config = new Sage300CreSystemConfig { Sage300XmlApiConfig = new Partners.Sage300Cre.XmlMessagingApi.ApiConfig { User = "sage", ApTargetsUrl = "AP.xml" } };

            var errors = (await new CreateApInvoices(new CommandContext<Batch, Sage300CreSystemConfig>(null, batch, config)).ValidateAsync(CancellationToken.None)).ToList();

            // Assert.Equal on sequences also fixes the order: settings come before batch fields,
            // which is why errors[4] is the Batch.ID entry.
            Assert.Equal(new[] { "SystemConfig.AccountsPayableKey", "SystemConfig.ApDataConnectionUrl", "SystemConfig.DataConnectionUrl", "SystemConfig.Password",
                "Batch.ID", "Batch.ApplicationOfOrigin", "Batch.InvoiceList" }, errors.Select(e => e.SourcePath));
            Assert.Equal("Batch ID length cannot exceed 10.", errors[4].Messages.Single());

            // Without a system config nothing else is checked.
            var none = await new CreateApInvoices(new CommandContext<Batch, Sage300CreSystemConfig>(null, batch)).ValidateAsync(CancellationToken.None);
            Assert.Equal("SystemConfig", none.Single().SourcePath);
        }

        [Fact]
        public void Job_cost_rows_are_written_headerless_in_the_import_layout_and_commitment_text_is_cut_to_its_limits()
        {
            // Writes a single record with the given class map and no header row. TrimEnd drops the
            // trailing line break so the result compares as one line.
            string Write<TRecord, TMap>(TRecord record) where TMap : CsvHelper.Configuration.ClassMap<TRecord>
            {
                var text = new StringWriter();
                var csv = new CsvWriter(text, new CsvHelper.Configuration.Configuration { HasHeaderRecord = false });
                csv.Configuration.RegisterClassMap<TMap>();
                csv.WriteRecords(new[] { record });
                return text.ToString().TrimEnd();
            }

            // Unset fields come out empty: 16 commas give 17 fields, with Units 2 in the tenth
            // place and Amount 50.5 in the twelfth.
            Assert.Equal("1,J1,,100,L,1,,,Steel,2,,50.5,,,,,",
                Write<JobCostCsv, JobCostCsvMap>(new JobCostCsv { RecordId = "1", JobId = "J1", CostCode = "100", Category = "L", TransactionType = "1", Description = "Steel", Units = 2, Amount = 50.5m }));

            // "SUB-2021-000123" has 15 characters and is expected back as its first 12,
            // "SUB-2021-000". Only the first six fields are compared.
            var commitment = Write<CommitmentCsv, CommitmentCsvMap>(new CommitmentCsv { RecordId = "C", CommitmentId = "SUB-2021-000123", CommitmentType = 1, Date = new DateTime(2021, 3, 3) }).Split(',');
            Assert.Equal(new[] { "C", "SUB-2021-000", "1", "", "", "3/3/2021" }, commitment.Take(6));
        }
    }
}
