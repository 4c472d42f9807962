/*
 * Drives the API client through a scripted kernel that answers each XML request with a lambda and
 * keeps every request it receives. Tests can therefore check both the client's results and the
 * exact request XML. The lambdas switch either on the SQL text of a query request or on the
 * request message's local name. Tests cover unique naming and id allocation for jobs, reading an
 * invoice back after adding it, wrapping of failures, per-id fetching in GetAll, and the composite
 * key of daily payroll.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using PriviNia.Partners.Sage100Contractor.Api;
using PriviNia.Partners.Sage100Contractor.Api.Models;
using PriviNia.Partners.Sage100Contractor.Api.Models.ObjectRefs;
using Xunit;
using static PriviNia.Tests.Sage100ContractorApi.ScriptedKernel;
using FromXml = PriviNia.Partners.Sage100Contractor.Api.Models.FromXml;
using ToXml = PriviNia.Partners.Sage100Contractor.Api.Models.ToXml;

namespace PriviNia.Tests.Sage100ContractorApi
{
    public class ApiClientTests
    {
        [Fact]
        public void Posting_a_job_takes_the_next_id_and_unique_names()
        {
            // Answers the id, name and short-name lookups the client makes before adding; any
            // other request gets a successful add response with id 13.
            var kernel = new ScriptedKernel(rq =>
            {
                switch (Sql(rq))
                {
                    case "SELECT ObjectID FROM Job": return Rows("ObjectID", 10, "3", "12", "7");
                    case "SELECT Name FROM Job": return Rows("Name", 10, "Smith Cons");
                    case "SELECT ShortName FROM Job": return Rows("ShortName", 10, "SMITH ");
                    default: return "<JobAddRs statusCode=\"0\"><ObjectRef><ObjectID>13</ObjectID></ObjectRef></JobAddRs>";
                }
            });
            // Existing ids 3, 12 and 7 lead to 13, one above the largest. The time part of
            // StartDate is dropped, and ClientRef_ServiceId is not sent.
            var job = new Job { Name = "Smith Construction", ShortName = "SMITH", ClientRef = "5", ClientRef_ServiceId = "local", StartDate = "2017-11-17 08:30" };

            var response = OpenClient(kernel).Post(job);

            Assert.True(response.Success);
            Assert.Equal("13", response.NewId);
            var request = kernel.Requests.Last();
            Assert.Equal("Smith & Sons", request.Descendants("Company").Single().Value);
            var add = Message(request);
            Assert.Equal("JobAddRq", add.Name.LocalName);
            // The first message in the request carries requestID "1".
            Assert.Equal("1", (string)add.Attribute("requestID"));
            Assert.Equal("13", (string)add.Element("ObjectRef").Element("ObjectID"));
            // Cut to the 10 wide column, then given a free "(n)" suffix within that width.
            Assert.Equal("Smith C(1)", (string)add.Element("Name"));
            // The stored "SMITH " with a trailing space still counts as a clash, so SMITH gets the
            // "(1)" suffix.
            Assert.Equal("SMITH(1)", (string)add.Element("ShortName"));
            Assert.Equal("5", (string)add.Element("ClientRef").Element("ObjectID"));
            Assert.Equal("2017-11-17", (string)add.Element("StartDate"));
            Assert.Null(add.Element("ClientRef_ServiceId"));
        }

        [Fact]
        public void Putting_a_job_keeps_its_stored_name_and_makes_a_changed_one_unique()
        {
            // Only lookups by ObjectID 13 return the job's own stored name and short name; the
            // unfiltered short-name lookup also returns "SMITH" from another job.
            var kernel = new ScriptedKernel(rq =>
            {
                switch (Sql(rq))
                {
                    case "SELECT Name FROM Job WHERE ObjectID = 13": return Rows("Name", 10, "Smith Cons");
                    case "SELECT ShortName FROM Job WHERE ObjectID = 13": return Rows("ShortName", 10, "OLD");
                    case "SELECT ShortName FROM Job": return Rows("ShortName", 10, "OLD", "SMITH");
                    default: return "<JobModRs statusCode=\"0\"><ObjectRef><ObjectID>13</ObjectID></ObjectRef></JobModRs>";
                }
            });

            var response = OpenClient(kernel).Put(new Job { Name = "Smith Construction", ShortName = "SMITH" }, 13);

            Assert.True(response.Success);
            var mod = Message(kernel.Requests.Last());
            Assert.Equal("JobModRq", mod.Name.LocalName);
            Assert.Equal("13", (string)mod.Element("ObjectRef").Element("ObjectID"));
            // The new name cut to 10 characters equals the stored "Smith Cons", so it is kept
            // without a suffix.
            Assert.Equal("Smith Cons", (string)mod.Element("Name"));
            // The short name changes from OLD to SMITH, which another job holds, so it is made
            // unique.
            Assert.Equal("SMITH(1)", (string)mod.Element("ShortName"));
        }

        [Fact]
        public void Posting_an_invoice_reads_the_stored_invoice_back()
        {
            // The add response gives id 00042; any other request, the read-back query, gets the
            // full stored invoice.
            var kernel = new ScriptedKernel(rq => Message(rq).Name.LocalName == "ARInvoiceAddRq"
                ? "<ARInvoiceAddRs statusCode=\"0\"><ObjectRef><ObjectID>00042</ObjectID></ObjectRef></ARInvoiceAddRs>"
                : "<ARInvoiceQryRs statusCode=\"0\"><ObjectRef><ObjectID>00042</ObjectID></ObjectRef><JobRef><ObjectID>5</ObjectID></JobRef>" +
                  "<InvoiceNumber>00042</InvoiceNumber><InvoiceTotal>150.00</InvoiceTotal>" +
                  "<ARInvoiceLine><ObjectRef><LineID>1</LineID></ObjectRef><Desc>Concrete</Desc></ARInvoiceLine></ARInvoiceQryRs>");
            var invoice = new ToXml.ARInvoice
            {
                InvoiceNumber = "00042", InvoiceDate = "2017-11-17", JobRef = new ObjectIDRef("5"), SalesTaxDistrictRef = null,
                ARInvoiceLines = { new ToXml.ARInvoiceLine { Desc = "Concrete", Quantity = "2", UnitPrice = "75", AccountRef = new ObjectIDRef("4000") } },
            };

            var response = OpenClient(kernel).Post(invoice);

            var add = Message(kernel.Requests[0]);
            Assert.Equal("ARInvoiceAddRq", add.Name.LocalName);
            // An add request carries no ObjectRef, null references such as SalesTaxDistrictRef are
            // left out, and lines go out as ARInvoiceLineAdd.
            Assert.Null(add.Element("ObjectRef"));
            Assert.Null(add.Element("SalesTaxDistrictRef"));
            Assert.Equal("2017-11-17", (string)add.Element("InvoiceDate"));
            Assert.Equal("4000", (string)add.Element("ARInvoiceLineAdd").Element("AccountRef").Element("ObjectID"));
            // The read-back query uses the id from the add response, with its leading zeros kept.
            Assert.Equal("00042", (string)Message(kernel.Requests[1]).Element("ObjectRef").Element("ObjectID"));
            Assert.Equal("00042", response.NewId);
            // The response object comes from the query response, not from the sent invoice, so
            // stored values such as InvoiceTotal appear.
            Assert.Equal("5", response.ResponseObject.JobRef.ObjectID);
            Assert.Equal("150.00", response.ResponseObject.InvoiceTotal);
            Assert.Equal("1", response.ResponseObject.ARInvoiceLines.Single().ObjectRef.LineID);
        }

        [Fact]
        public void Post_failures_arrive_as_ApiClientFailureException()
        {
            var kernel = new ScriptedKernel(rq => "<ARInvoiceAddRs statusCode=\"0\"/>");
            var closed = new Sage100ContractorApiClient(new Sage100ContractorXmlApiClient(kernel, "01", "Co"));

            // Posting on a client that was never opened fails with an ApiClientFailureException
            // wrapping an InvalidOperationException.
            var notOpen = Assert.Throws<ApiClientFailureException>(() => closed.Post(new ToXml.ARInvoice { InvoiceNumber = "1" }));
            Assert.IsType<InvalidOperationException>(notOpen.InnerException);
            var noNumber = Assert.Throws<ApiClientFailureException>(() => OpenClient(kernel).Post(new ToXml.ARInvoice()));
            Assert.Equal("ARInvoices require an invoice number to be set", noNumber.InnerException.Message);
            // Both failures happen before any XML reaches the kernel.
            Assert.Empty(kernel.Requests);
        }

        [Fact]
        public void Getting_all_jobs_queries_each_id_and_flattens_the_refs()
        {
            // The id lookup returns 3 and 7, and each query response echoes back the ObjectID it
            // was asked for.
            var kernel = new ScriptedKernel(rq => Sql(rq) == "SELECT ObjectID FROM Job"
                ? Rows("ObjectID", 10, "3", "7")
                : $"<JobQryRs statusCode=\"0\"><ObjectRef><ObjectID>{Message(rq).Descendants("ObjectID").Single().Value}</ObjectID></ObjectRef>" +
                  "<Name>Main St</Name><ClientRef><ObjectID>5</ObjectID></ClientRef></JobQryRs>");

            var jobs = OpenClient(kernel).GetAll<Job>().ToList();

            // Skip(1) passes over the id lookup; after it comes one JobQryRq per id, in order.
            Assert.Equal(new[] { "JobQryRq", "JobQryRq" }, kernel.Requests.Skip(1).Select(r => Message(r).Name.LocalName));
            Assert.Equal(new[] { "3", "7" }, jobs.Select(j => j.SageObject.ObjectID));
            // The nested ClientRef element is flattened to the plain string "5".
            Assert.All(jobs, j => Assert.Equal("5", j.SageObject.ClientRef));
            Assert.All(jobs, j => Assert.True(j.Success));
        }

        [Fact]
        public void Daily_payroll_is_added_and_identified_by_work_date_and_line()
        {
            var kernel = new ScriptedKernel(rq =>
                "<DailyPayrollAddRs statusCode=\"0\"><ObjectRef><WorkDate>2017-11-17</WorkDate><LineID>3</LineID></ObjectRef></DailyPayrollAddRs>");
            // An ObjectRef with no LineID makes this an add request.
            var payroll = new ToXml.DailyPayroll { EmployeeRef = new ObjectIDRef("12"), Duration = "8", ObjectRef = new WorkDateRef { WorkDate = "2017-11-17" } };

            var response = OpenClient(kernel).Post(payroll);

            var add = Message(kernel.Requests.Single());
            Assert.Equal("DailyPayrollAddRq", add.Name.LocalName);
            Assert.Equal("12", (string)add.Element("EmployeeRef").Element("ObjectID"));
            // NewId joins WorkDate and LineID with "-": "2017-11-17" and "3" give "2017-11-17-3".
            Assert.Equal("2017-11-17-3", response.NewId);
        }

        [Fact]
        public void Daily_payroll_with_a_line_is_sent_as_a_modify_request_and_needs_a_work_date()
        {
            // GetXmlForPostSingle only builds the XML without sending it, so the kernel's empty
            // answer is never read.
            var xmlClient = new Sage100ContractorXmlApiClient(new ScriptedKernel(rq => ""), "01", "Co");
            var payroll = new ToXml.DailyPayroll { Duration = "8", ObjectRef = new WorkDateRef { WorkDate = "2017-11-17", LineID = "3" } };

            var mod = Message(xmlClient.GetXmlForPostSingle(payroll));

            Assert.Equal("DailyPayrollModRq", mod.Name.LocalName);
            // With a LineID set, the modify request's first child must be ObjectRef.
            Assert.Equal("ObjectRef", mod.Elements().First().Name.LocalName);
            Assert.Equal("3", (string)mod.Element("ObjectRef").Element("LineID"));
            payroll.ObjectRef.WorkDate = null;
            // Without a WorkDate, building the XML throws a plain Exception with this message.
            Assert.Equal("DailyPayroll requires a WorkDate to be set", Assert.Throws<Exception>(() => xmlClient.GetXmlForPostSingle(payroll)).Message);
        }
    }
}
