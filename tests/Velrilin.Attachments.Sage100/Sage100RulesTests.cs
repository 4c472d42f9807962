/*
 * Checks the Sage 100 rules one at a time, without building a job: the AP invoice validator, the
 * discount rule, change order validation, the client mapping to MBXML, row-to-JSON conversion, and
 * reading an MBXML invoice response. FakeEntityValidator stands in for every database lookup the
 * invoice validator makes. Each check answers true unless its method name is in False, so a test
 * makes one lookup fail by listing its name. ValidInvoice is the baseline that passes every rule;
 * the validator cases merge one small change into it and name the lookups that should fail. The
 * row tests run against an in-memory SQLite database, so QueryForJObjectWithCustomFields needs no
 * server.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage100;
using Velrilin.Attachments.Sage100.pm._2.Models;
using Velrilin.Attachments.Sage100.SystemInterfaces.ap._2.invoices.add;
using Velrilin.Attachments.Sage100.SystemInterfaces.ar._2.clients._Models;
using Velrilin.Attachments.Sage100.SystemInterfaces.pm._2.change_orders._Validation;
using Velrilin.Attachments.Sage100.Validation;
using Xunit;

namespace PriviNia.Tests.Sage100Attachments
{
    /// <summary>The company database's answers to the invoice checks: true unless named in False.</summary>
    public class FakeEntityValidator : IEntityValidator
    {
        /// <summary>
        /// Holds method names as produced by nameof, compared exactly and case-sensitively, so an
        /// entry that matches no method name has no effect.
        /// </summary>
        public HashSet<string> False { get; } = new HashSet<string>();
        /// <summary>
        /// Answers with an already completed task, so the validator's awaits never actually wait.
        /// </summary>
        private Task<bool> Answer(string check) => Task.FromResult(!False.Contains(check));

        public Task<bool> PurchaseOrderExistsInSage(string purchaseOrderNumber) => Answer(nameof(PurchaseOrderExistsInSage));
        public Task<bool> PartExistsInSage(long partId) => Answer(nameof(PartExistsInSage));
        public Task<bool> GeneralLedgerAccountExistsInSage(long accountId) => Answer(nameof(GeneralLedgerAccountExistsInSage));
        public Task<bool> GeneralLedgerAccountIsOverheadExpenseType(long accountId) => Answer(nameof(GeneralLedgerAccountIsOverheadExpenseType));
        public Task<bool> AccountingPeriodExistsInSage(int year, int period) => Answer(nameof(AccountingPeriodExistsInSage));
        public Task<bool> AccountingPeriodIsActiveInSage(int year, int period) => Answer(nameof(AccountingPeriodIsActiveInSage));
        public Task<bool> SubaccountExistsUnderGeneralLedgerAccount(long subaccountId, long accountId) => Answer(nameof(SubaccountExistsUnderGeneralLedgerAccount));
        public Task<bool> GeneralLedgerAccountSupportsSubaccount(long accountId) => Answer(nameof(GeneralLedgerAccountSupportsSubaccount));
        public Task<bool> GeneralLedgerAccountDoesNotSupportSubaccount(long accountId) => Answer(nameof(GeneralLedgerAccountDoesNotSupportSubaccount));
        public Task<bool> JobExistsInSage(long jobId) => Answer(nameof(JobExistsInSage));
        public Task<bool> CostCodeExistsInSage(decimal costCode) => Answer(nameof(CostCodeExistsInSage));
        public Task<bool> CostTypeExistsInSage(int costType) => Answer(nameof(CostTypeExistsInSage));
        public Task<bool> JobCostTotalMatchesApInvoiceLineDirectExpenseTotal(IEnumerable<line_item> lineItems, IEnumerable<job_cost> jobCosts) => Answer(nameof(JobCostTotalMatchesApInvoiceLineDirectExpenseTotal));
        public Task<bool> GeneralLedgerAccountIsDirectExpenseType(long accountId) => Answer(nameof(GeneralLedgerAccountIsDirectExpenseType));
        public Task<bool> JobPhaseExistsInSage(long phaseId, long jobId) => Answer(nameof(JobPhaseExistsInSage));
        public Task<bool> IsSupportedApInvoiceAccountType(long accountId) => Answer(nameof(IsSupportedApInvoiceAccountType));
        public Task<bool> VendorExistsInSage(long vendorId) => Answer(nameof(VendorExistsInSage));
        public Task<bool> PurchaseOrderJobMatchesJobId(string purchaseOrderNumber, long jobId) => Answer(nameof(PurchaseOrderJobMatchesJobId));
        public Task<bool> PurchaseOrderPhaseMatchesPhaseId(string purchaseOrderNumber, long phaseId) => Answer(nameof(PurchaseOrderPhaseMatchesPhaseId));
        /// <summary>
        /// This is the one synchronous check, so it reads False directly instead of going through
        /// Answer.
        /// </summary>
        public bool ApInvoiceDiscountIsValid(IEnumerable<line_item> lineItems, decimal? discount) => !False.Contains(nameof(ApInvoiceDiscountIsValid));
        public Task<bool> PurchaseOrderPhaseIsNullOrDefaultValue(string purchaseOrderNum) => Answer(nameof(PurchaseOrderPhaseIsNullOrDefaultValue));
        public Task<bool> EquipmentExistsInSage(string equipment) => Answer(nameof(EquipmentExistsInSage));
    }

    public class Sage100RulesTests
    {
        /// <summary>
        /// One line of quantity 2 at price 50 against account 5000, with vendor 3 and type 1. The
        /// first validator case, an empty change with no false lookups, confirms it yields no
        /// errors.
        /// </summary>
        public const string ValidInvoice = "{ invoice_num: 'INV-1', ap_reference: { vendor_id: 3 }, description: 'Lumber', invoice_date: '2031-02-01', status: 1, type: 1, " +
                                           "line_items: [ { description: 'Studs', quantity: 2, price: 50, account_id: 5000 } ] }";

        /// <summary>
        /// Vendor and purchase order together give one message from each side, and phase_id without
        /// job_id asks for job_id. A PO whose phase neither matches phase_id nor is null or default
        /// reports a mismatch, but a PO with a null or default phase accepts any phase_id. Type 2,
        /// a date not in yyyy-MM-dd, and an unknown vendor give three errors in the validator's
        /// order.
        /// </summary>
        [Theory]
        [InlineData("{ }", "", new string[0])]
        [InlineData("{ ap_reference: { vendor_id: 3, purchase_order_num: 'PO-9' } }", "",
            new[] { "Providing vendor_id is not valid when purchase_order_num is provided.", "Providing purchase_order_num is not valid when vendor_id is provided." })]
        [InlineData("{ phase_id: 4 }", "", new[] { "When phase_id is provided, job_id is required." })]
        [InlineData("{ ap_reference: { vendor_id: null, purchase_order_num: 'PO-9' }, job_id: 7, phase_id: 4 }", "PurchaseOrderPhaseMatchesPhaseId PurchaseOrderPhaseIsNullOrDefaultValue",
            new[] { "Provided phase_id does not match phase from provided purchase_order_num." })]
        [InlineData("{ ap_reference: { vendor_id: null, purchase_order_num: 'PO-9' }, job_id: 7, phase_id: 4 }", "PurchaseOrderPhaseMatchesPhaseId", new string[0])]
        [InlineData("{ type: 2, invoice_date: '01/02/2031' }", "VendorExistsInSage",
            new[] { "Provided vendor_id does not exist in Sage 100.", "Date string not in valid format yyyy-MM-dd.", "Only invoice type 1-Contract is currently supported." })]
        public async Task Add_invoice_validation_checks_the_payee_job_phase_and_type(string change, string falseChecks, string[] expected)
        {
            var invoice = JObject.Parse(ValidInvoice);
            // MergeNullValueHandling.Merge lets an explicit null in the change overwrite the base
            // value, so vendor_id: null really clears vendor 3. With the default handling the null
            // would be skipped and vendor 3 kept.
            invoice.Merge(JObject.Parse(change), new JsonMergeSettings { MergeNullValueHandling = MergeNullValueHandling.Merge });
            var entities = new FakeEntityValidator();
            // The lookup names are space-separated; RemoveEmptyEntries drops the blanks, so an
            // empty string leaves False empty.
            entities.False.UnionWith(falseChecks.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries));

            var result = await new AddInvoiceActionValidator(entities).ValidateAsync(invoice.ToObject<AddInvoiceActionRequest>());

            // Compares the full message list in order, so an extra or reordered error fails the
            // case.
            Assert.Equal(expected, result.Errors.Select(e => e.ErrorMessage));
        }

        /// <summary>
        /// The line total is quantity times price: 2 × 50 = 100, so a discount of 99.99 passes and
        /// 100 fails, because the discount must stay strictly below the total. On a negative line
        /// of -100, -99.99 passes but 5 fails for having the opposite sign.
        /// </summary>
        [Theory]
        [InlineData(2, 50, 99.99, true)]
        [InlineData(2, 50, 100, false)]
        [InlineData(-2, 50, -99.99, true)]
        [InlineData(-2, 50, 5, false)]
        public void Invoice_discount_must_stay_below_the_line_total_and_keep_its_sign(decimal quantity, decimal price, decimal discount, bool valid)
        {
            var lines = new[] { new line_item { quantity = quantity, price = price } };

            // The discount rule is called on an EntityValidator built with null arguments and
            // works from the line items alone.
            Assert.Equal(valid, new EntityValidator(null, null).ApInvoiceDiscountIsValid(lines, discount));
        }

        /// <summary>
        /// Status 2 with an approved date is refused, a change order with no prime status is
        /// reported as needing one, and status 1 with an approved date is accepted with no error.
        /// </summary>
        [Theory]
        [InlineData("{ prime_change_status: 2, approved_date: '2031-03-01' }", "Cannot set approved date when the status is not '1 - Approved'.")]
        [InlineData("{ approved_date: null }", "Error: Change Order Prime Status is required")]
        [InlineData("{ prime_change_status: 1, approved_date: '2031-03-01' }", null)]
        public void Change_order_add_requires_a_prime_status_and_approval_before_an_approved_date(string input, string expected)
        {
            // ADD_ACTION selects the add rules; the second part of the tuple is discarded and only
            // the error list is checked.
            var (errors, _) = ChangeOrderValidation.Validate(JsonConvert.DeserializeObject<ChangeOrder>(input), ChangeOrderValidation.ADD_ACTION, null, null);

            // SingleOrDefault allows at most one error; a null expected text means the change
            // order is valid.
            Assert.Equal(expected, errors.SingleOrDefault()?.Text);
        }

        [Fact]
        public void Receivable_client_maps_to_the_mbxml_client_with_wrapped_references_and_new_contacts()
        {
            var json = JsonConvert.DeserializeObject<ReceivableClientJson>(
                "{ ClientId: 15, Short_Name: 'ACME', Client_Name: 'Acme Ltd', City: 'Reno', Status: 1, Discount_Rate: 2.5, " +
                "Contacts: [ { LineId: 2, Contact_Name: 'Ann', Email: 'ann@acme.test' } ] }");

            // Maps through ModelMapper, then converts to JObject so the output shape can be
            // checked by property name.
            var xml = JObject.FromObject(ModelMapper.GetMapper().Map<ReceivableClientXml>(json));

            // Plain ids are wrapped as ObjectRef references: ClientId 15 becomes
            // ObjectRef.ObjectID, and Status 1 becomes ClientStatusRef.ObjectID.
            Assert.Equal(15, (int)xml["ObjectRef"]["ObjectID"]);
            Assert.Equal(1, (int)xml["ClientStatusRef"]["ObjectID"]);
            // An area absent from the input still yields an AreaRef, with a null ObjectID instead
            // of no reference at all.
            Assert.Equal(JTokenType.Null, xml["AreaRef"]["ObjectID"].Type);
            // The renamed fields are Short_Name to ShortName, Client_Name to Name, and
            // Discount_Rate 2.5 to EarlyPaymentDiscountRate.
            Assert.Equal(new[] { "ACME", "Acme Ltd", "Reno", "2.5" }, new[] { "ShortName", "Name", "City", "EarlyPaymentDiscountRate" }.Select(p => (string)xml[p]));
            // Every input contact lands in ClientContactAdd, with its LineId 2 as the contact's
            // ObjectID, and ClientContactMod stays empty.
            var contact = (JObject)xml["ClientContactAdd"].Single();
            Assert.Equal(new[] { "2", "Ann", "ann@acme.test" }, new[] { (string)contact["ObjectRef"]["ObjectID"], (string)contact["ContactName"], (string)contact["Email"] });
            Assert.Empty(xml["ClientContactMod"]);
        }

        [Fact]
        public void Rows_become_objects_with_excluded_added_and_trimmed_properties()
        {
            using (var conn = new System.Data.SQLite.SQLiteConnection("Data Source=:memory:"))
            {
                conn.Open();
                using (var cmd = conn.CreateCommand())
                {
                    // typnme is CHAR(10) and the first value carries trailing spaces; the second
                    // row's name is NULL, to check the trim on a null.
                    cmd.CommandText = "CREATE TABLE vndtyp (recnum INTEGER, typnme CHAR(10), secret TEXT); INSERT INTO vndtyp VALUES (1, 'Supply    ', 'x'), (2, NULL, 'y');";
                    cmd.ExecuteNonQuery();
                }

                // secret is dropped, and source is added to every row. vendor_type_id is added
                // only when not selected; here it is selected, so the row values 1 and 2 win over
                // 0. type_name is right-trimmed, so 'Supply    ' becomes 'Supply' and NULL stays
                // null.
                var rows = conn.QueryForJObjectWithCustomFields("SELECT recnum AS vendor_type_id, typnme AS type_name, secret FROM vndtyp ORDER BY recnum",
                    propertiesToExclude: new List<string> { "secret" },
                    propertiesToAddIfNotSelected: new List<JProperty> { new JProperty("vendor_type_id", 0), new JProperty("source", "sage100") },
                    propertyOperations: new Dictionary<string, System.Func<JProperty, JProperty>> { ["type_name"] = DbConnectionExtensions.TrimRightIfString }).ToList();

                // Selected columns come first, in select order, and added properties follow them.
                Assert.Equal("[{\"vendor_type_id\":1,\"type_name\":\"Supply\",\"source\":\"sage100\"},{\"vendor_type_id\":2,\"type_name\":null,\"source\":\"sage100\"}]",
                    new JArray(rows).ToString(Formatting.None));
            }
        }

        [Fact]
        public void A_row_read_leaves_the_connection_free_for_the_next_command()
        {
            using (var conn = new System.Data.SQLite.SQLiteConnection("Data Source=:memory:"))
            {
                conn.Open();
                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandText = "CREATE TABLE vndtyp (recnum INTEGER); INSERT INTO vndtyp VALUES (1), (2);";
                    cmd.ExecuteNonQuery();
                }

                // First stops after one row; the DROP TABLE below then needs the query's reader
                // already released, which is what this test checks.
                Assert.Equal(1, (int)conn.QueryForJObjectWithCustomFields("SELECT recnum FROM vndtyp ORDER BY recnum").First()["recnum"]);

                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandText = "DROP TABLE vndtyp";
                    cmd.ExecuteNonQuery();
                }
            }
        }

        [Fact]
        public void Invoice_added_with_warnings_answers_its_id()
        {
            // A status code of 0 with severity Info, and the new invoice's id under
            // ObjectRef/ObjectID.
            var response = System.Xml.Linq.XElement.Parse(
                "<MBXML><MBXMLMsgsRs><APInvoiceAddWithWarningRs statusCode=\"0\" statusSeverity=\"Info\"><ObjectRef><ObjectID>12</ObjectID></ObjectRef></APInvoiceAddWithWarningRs></MBXMLMsgsRs></MBXML>");

            // GetData returns that ObjectID, 12, as an integer.
            Assert.Equal(12, Velrilin.Attachments.Sage100.Mbxml.Responses.APInvoiceAddWithWarningRs.GetData(response));
        }
    }
}
