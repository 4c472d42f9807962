/*
 * Checks how Sage 300 data object classes map to JSON through Newtonsoft.Json: their names on the
 * wire, which null members are written or dropped, enums written as text, and amounts written as
 * strings. Each test serializes or deserializes one type and inspects the resulting JObject or
 * object, so a change to a contract attribute or converter shows up here as a failing assertion.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.SystemInterface.Sage300;
using Velrilin.SystemInterface.Sage300.__workflow.v1.data;
using Velrilin.SystemInterface.Sage300.ap.v1.data;
using Velrilin.SystemInterface.Sage300.ap.v1.data.invoice_batches.actions.create_and_post;
using Velrilin.SystemInterface.Sage300.ap.v1.data.invoice_batches.actions.send_results_email;
using Velrilin.SystemInterface.Sage300.ap.v1.data.invoices.actions.add_attachments;
using Velrilin.SystemInterface.Sage300.jc.v1.jobs;
using Xunit;

namespace PriviNia.Tests.SystemInterfaceSage300
{
    public class Sage300DataObjectTests
    {
        [Fact]
        public void CreateAndPostInput_WritesWireNames_SendsRequiredNullsAndDropsOptionalNulls()
        {
            var input = new CreateAndPostActionInput { Batch = "B1" };
            // InvoiceList and DistributionList can be added to right after construction, so these
            // collections start non-null.
            input.InvoiceList.Add(new CreateAndPostActionInput_Invoice
            {
                InvoiceInvoice = "INV-1", Vendor = "V1", Amount = "10.00", InvoiceDate = new DateTime(2024, 1, 2)
            });
            input.InvoiceList[0].DistributionList.Add(new CreateAndPostActionInput_Distribution { ExpenseDetailId = "E1", Amount = "10.00" });

            var json = JObject.Parse(JsonConvert.SerializeObject(input));

            Assert.Equal("B1", (string)json["Batch"]);
            // BatchSource is left null yet still written, while the null Description is left out,
            // which separates required from optional members.
            Assert.True(json.ContainsKey("BatchSource"));
            Assert.False(json.ContainsKey("Description"));
            var invoice = (JObject)json["InvoiceList"][0];
            // The InvoiceInvoice property goes on the wire as Invoice.
            Assert.Equal("INV-1", (string)invoice["Invoice"]);
            Assert.False(invoice.ContainsKey("DiscountDate"));
            // ExpenseDetailId is set to E1 yet is absent from the output, so the distribution
            // never writes it.
            Assert.False(((JObject)invoice["DistributionList"][0]).ContainsKey("ExpenseDetailId"));
        }

        [Fact]
        public void CreateAndPostResponse_ReadsStatusText_AndRejectsUnknownStatus()
        {
            var ok = JsonConvert.DeserializeObject<CreateAndPostSuccessActionResponse>(
                "{\"Batch\":\"B1\",\"PostedBatchResults\":[{\"Invoice\":\"I1\",\"Vendor\":\"V1\",\"Status\":\"Failed\"}]}");

            // The status text Failed maps to the enum member, and a missing Errors array reads as
            // an empty collection rather than null.
            Assert.Equal(Sage300InvoiceStatus.Failed, ok.PostedBatchResults[0].Status);
            Assert.Empty(ok.PostedBatchResults[0].Errors);
            // The batch invoice type throws on a Status of Posted, which the test treats as an
            // unknown status.
            Assert.Throws<JsonSerializationException>(() => JsonConvert.DeserializeObject<CreateAndPostBatchInvoiceResponse>("{\"Status\":\"Posted\"}"));
        }

        [Fact]
        public void AddAttachmentsInput_SendsCollisionResolutionByName()
        {
            var json = JObject.Parse(JsonConvert.SerializeObject(new AddAttachmentsActionInput { Invoice = "I1", CollisionResolution = CollisionResolution.Unique }));

            // The enum value is written by its member name, not its number.
            Assert.Equal("Unique", (string)json["CollisionResolution"]);
        }

        [Fact]
        public void ActionOutput_WritesAndReadsStatusAsText()
        {
            var json = JsonConvert.SerializeObject(new SendResultsEmailFailureActionResponse { Message = "no smtp", Status = ActionOutputStatus.Failed });

            // Status is written lowercase under the name status, and the success type reads that
            // text back to the same enum member.
            Assert.Equal("failed", (string)JObject.Parse(json)["status"]);
            Assert.Equal(ActionOutputStatus.Failed, JsonConvert.DeserializeObject<SendResultsEmailSuccessActionResponse>(json).Status);
        }

        [Fact]
        public void ConcurExpenseState_RoundTripsWorkflowState()
        {
            var state = new ConcurExpenseState { WorkflowId = "w1", WorkflowStatus = WorkflowStatus.Invoicing };
            state.SageEmailActionIds.Add("a1");

            var json = JsonConvert.SerializeObject(state);
            var back = JsonConvert.DeserializeObject<ConcurExpenseState>(json);

            // The state uses the snake_case name workflow_status with a lowercase value, and
            // WorkflowId is read through IWorkflowObject to check it is reachable there.
            Assert.Equal("invoicing", (string)JObject.Parse(json)["workflow_status"]);
            Assert.Equal(WorkflowStatus.Invoicing, back.WorkflowStatus);
            Assert.Equal("w1", ((IWorkflowObject)back).WorkflowId);
            Assert.Equal(new[] { "a1" }, back.SageEmailActionIds);
        }

        [Fact]
        public void Job_WritesAmountsAsText_AndReadsThemFromTextOrNumber()
        {
            var json = JObject.Parse(JsonConvert.SerializeObject(new Job { JobJob = "J1", ApprovedCommitmentChanges = 12.50m }));

            Assert.Equal(JTokenType.String, json["Approved_Commitment_Changes"].Type);
            // The decimal is written as a string that keeps its scale, 12.50m giving 12.50, and
            // the null Burden_Percent is omitted.
            Assert.Equal("12.50", (string)json["Approved_Commitment_Changes"]);
            Assert.False(json.ContainsKey("Burden_Percent"));
            // Reading accepts a numeric string, a JSON number or null, so 12.5 as text gives 12.5m
            // and the number 3 gives 3m.
            Assert.Equal(12.5m, JsonConvert.DeserializeObject<Job>("{\"Approved_Commitment_Changes\":\"12.5\"}").ApprovedCommitmentChanges);
            Assert.Equal(3m, JsonConvert.DeserializeObject<Job>("{\"Approved_Commitment_Changes\":3}").ApprovedCommitmentChanges);
            Assert.Null(JsonConvert.DeserializeObject<Job>("{\"Approved_Commitment_Changes\":null}").ApprovedCommitmentChanges);
        }

        [Theory]
        [InlineData("{\"Approved_Commitment_Changes\":\"abc\"}")]
        [InlineData("{\"Approved_Commitment_Changes\":true}")]
        public void Job_RejectsAmountThatIsNoNumber(string json)
        {
            // Text that is not a number and a boolean both fail with JsonSerializationException.
            Assert.Throws<JsonSerializationException>(() => JsonConvert.DeserializeObject<Job>(json));
        }
    }
}
