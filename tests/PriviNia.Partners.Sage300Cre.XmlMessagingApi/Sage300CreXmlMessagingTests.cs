/*
 * Tests Sage300CreMessagingClient and MessagingKernal against routing catalogs and data folders
 * under a per-instance temp folder. The constructor writes an AP and a GL catalog, each with one
 * Post target, and Config points the client at them with fixed keys and credentials. A posted
 * batch is expected as a file named after the target library and batch id in the matching data
 * folder. Further tests check failure wrapping, the kernal's open state, the response helpers and
 * the assembly resolver.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using PriviNia.Partners.Sage300Cre.XmlMessagingApi;
using PriviNia.Partners.Sage300Cre.XmlMessagingApi.ApMessagingModels;
using PriviNia.Partners.Sage300Cre.XmlMessagingApi.Extensions;
using PriviNia.Tools.RXml;
using Xunit;
using Gl = PriviNia.Partners.Sage300Cre.XmlMessagingApi.GlMessagingModels;

namespace PriviNia.Tests.Sage300CreXmlMessaging
{
    /// <summary>
    /// Runs against the Sage.Messaging stand-in (stubs/Sage300CreSdk): routing catalogs and company
    /// data folders live in a temp folder.
    /// </summary>
    public class Sage300CreXmlMessagingTests : IDisposable
    {
        /// <summary>
        /// The field initializer creates the folder before the constructor body adds the data
        /// folders and catalogs inside it.
        /// </summary>
        readonly string _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), $"s300_{Guid.NewGuid():N}")).FullName;
        string ApData => Path.Combine(_dir, "ApData");
        string GlData => Path.Combine(_dir, "GlData");

        public Sage300CreXmlMessagingTests()
        {
            Directory.CreateDirectory(ApData);
            Directory.CreateDirectory(GlData);
            // The Library value, APMessaging here, is the prefix of the batch file the tests later
            // load.
            File.WriteAllText(Path.Combine(_dir, "AP.xml"), "<RoutingCatalog><Target ID='APPost' MessageId='Post' Library='APMessaging' /></RoutingCatalog>");
            File.WriteAllText(Path.Combine(_dir, "GL.xml"), "<RoutingCatalog><Target ID='GLPost' MessageId='Post' Library='GLMessaging' /></RoutingCatalog>");
        }

        /// <summary>
        /// The delete is recursive, so catalogs and posted files go with the folder.
        /// </summary>
        public void Dispose() => Directory.Delete(_dir, true);

        ApiConfig Config() => new ApiConfig
        {
            AccountsPayableKey = "AP-KEY",
            GeneralLedgerKey = "GL-KEY",
            ApTargetsUrl = Path.Combine(_dir, "AP.xml"),
            ApDataConnectionUrl = ApData,
            GlTargetsUrl = Path.Combine(_dir, "GL.xml"),
            GlDataConnectionUrl = GlData,
            User = "sage",
            Password = "secret",
        };

        /// <summary>
        /// One invoice with one distribution. The vendor is a parameter so a test can pass null to
        /// get the invoice rejected.
        /// </summary>
        static Batch ApBatch(string id, string vendor) => new Batch
        {
            ID = id,
            Description = "Bills",
            InvoiceList =
            {
                new Invoice
                {
                    ID = "INV-1", Vendor = vendor, Amount = "100.00",
                    DistributionList = { new Distribution { Amount = "100.00", ExpenseAccount = "50-5100", JCJob = "J1" } },
                },
            },
        };

        [Fact]
        public void Ap_invoice_batch_is_posted_and_its_recap_read_back()
        {
            var response = new Sage300CreMessagingClient(Config()).PostApInvoiceReturnPostMessageResponse(ApBatch("B7", "V1"));

            Assert.True(response.IsSuccessful());
            Assert.Equal("B7", response.GetBatchId());
            var invoice = Assert.Single(response.GetInvoiceResponses());
            Assert.Equal(("V1", "INV-1", "succeeded"), (invoice.Vendor, invoice.ID, invoice.Status));
            // The posted file name joins library, "Batch" and the batch id:
            // APMessaging-Batch-B7.xml.
            var posted = XElement.Load(Path.Combine(ApData, "APMessaging-Batch-B7.xml"));
            var distribution = posted.Element("InvoiceList").Element("Invoice").Element("DistributionList").Element("Distribution");
            Assert.Equal("50-5100", (string)distribution.Attribute("ExpenseAccount"));
            // No APMessaging.lock file should remain once the post has finished.
            Assert.False(File.Exists(Path.Combine(ApData, "APMessaging.lock")));
        }

        [Fact]
        public void Gl_batch_is_reserved_processed_and_released()
        {
            var batch = new Gl.Batch
            {
                ID = "G1",
                TransactionList = { new Gl.Transaction { Amount = "100.00", Debit = new Gl.Debit { Account = "10-1001" }, Credit = new Gl.Credit { Account = "50-5100" } } },
            };

            // PostGlProcess returns the workflow as an XML string, with one child per step in the
            // order reserve, process, release.
            var workflow = XElement.Parse(new Sage300CreMessagingClient(Config()).PostGlProcess(batch));

            Assert.Equal(new[] { "ReserveResponseMessage", "ProcessResponseMessage", "ReleaseResponseMessage" }, workflow.Elements().Select(e => e.Name.LocalName));
            Assert.All(workflow.Descendants("MessageResponse"), r => Assert.Equal("succeeded", (string)r.Attribute("Status")));
            var posted = XElement.Load(Path.Combine(GlData, "GLMessaging-Batch-G1.xml"));
            Assert.Equal("10-1001", (string)posted.Element("TransactionList").Element("Transaction").Element("Debit").Attribute("Account"));
        }

        [Fact]
        public void A_rejected_invoice_fails_the_post_and_posts_nothing()
        {
            var response = new Sage300CreMessagingClient(Config()).PostApInvoiceReturnPostMessageResponse(ApBatch("B8", null));

            Assert.False(response.IsSuccessful());
            Assert.Equal("B8", response.GetBatchId());
            Assert.Equal("failed", response.GetInvoiceResponses().Single().Status);
            // The rejected batch should leave the data folder empty, with no batch file and no
            // lock.
            Assert.Empty(Directory.GetFiles(ApData));
        }

        [Fact]
        public void Client_construction_and_opening_failures_are_wrapped()
        {
            var badGl = Config();
            badGl.GlTargetsUrl = Path.Combine(_dir, "missing.xml");
            // A missing GL catalog fails construction. The wrapped message lists configuration
            // values such as GlTargetsUrl but not the password.
            var ctor = Assert.Throws<Exception>(() => new Sage300CreMessagingClient(badGl));
            Assert.Contains("Failed to construct xml messaging client", ctor.Message);
            Assert.Contains("GlTargetsUrl = " + badGl.GlTargetsUrl, ctor.Message);
            Assert.DoesNotContain("secret", ctor.Message);

            var badAp = Config();
            badAp.ApTargetsUrl = Path.Combine(_dir, "missing.xml");
            // A missing AP catalog does not stop construction and only fails when the post opens
            // the client.
            var open = Assert.Throws<Exception>(() => new Sage300CreMessagingClient(badAp).PostApInvoice(ApBatch("B9", "V1")));
            Assert.Equal("Failure opening the Sage300CRE client", open.Message);
        }

        [Fact]
        public void Kernal_sends_only_when_open_and_wraps_board_failures()
        {
            var kernal = new MessagingKernal(Config());
            // Send before Open throws.
            Assert.Contains("requires the connection be be open", Assert.Throws<Exception>(() => kernal.Send("<D />", "<M />")).Message);

            kernal.Open(Path.Combine(_dir, "AP.xml"));
            // The catalog has only a Post target, so a message with MessageId "Get" that must have
            // a target fails. The InvalidOperationException comes back wrapped.
            var noTarget = Assert.Throws<Exception>(() => kernal.Send("<D MessageId='Get' MustHaveTarget='true' />", "<Message />"));
            Assert.Equal("There was an error trying to send a message to Sage300CRE", noTarget.Message);
            Assert.IsType<InvalidOperationException>(noTarget.InnerException);

            // After Dispose the kernal refuses to send again.
            kernal.Dispose();
            Assert.Throws<Exception>(() => kernal.Send("<D />", "<M />"));
        }

        [Fact]
        public void Response_helpers_read_status_and_recap_by_their_rules()
        {
            // The response has a Status attribute, one Error and an empty ReturnParams.
            var bare = Deserializer.Deserialize<PostMessageResponse>(XElement.Parse(
                "<MessageResponse Status='Succeeded'><ReturnParams /><Errors><Error Code='E1' Message='bad' /></Errors></MessageResponse>"));

            // The helpers report failure, no batch id and no invoice responses, while GetErrors
            // returns the single error.
            Assert.False(bare.IsSuccessful());
            Assert.Null(bare.GetBatchId());
            Assert.Empty(bare.GetInvoiceResponses());
            Assert.Equal("bad", bare.GetErrors().Single().Message);
        }

        [Theory]
        [InlineData("System.Xml, Version=4.0.0.0")]
        [InlineData("Sage.Messaging.resources, Version=1.0.0.0, Culture=fr")]
        public void Resolver_leaves_other_and_resource_assemblies_alone(string name)
        {
            // Plain framework assemblies and resource assemblies get null, leaving them to the
            // runtime's normal loading.
            Assert.Null(Sage300CreAssemblyResolver.ResolveSageReferences(null, new ResolveEventArgs(name)));
        }
    }
}
