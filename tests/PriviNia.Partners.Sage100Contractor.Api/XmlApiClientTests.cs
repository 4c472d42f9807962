/*
 * Runs the XML API client against a ScriptedKernel whose script picks each answer from the request
 * it sees, so each test can check both the client's result and the exact requests recorded. The
 * tests cover the resend of an add that comes back with status 12001, how other error codes
 * surface, next-number queries, reading SQL rowsets into typed objects, the rules for open and
 * dispose, expanding and flattening request XML, and how a post response yields its new id. Every
 * kernel and client is created inside the test that uses it, so tests share no state.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using PriviNia.Partners.Sage100Contractor.Api;
using Xunit;
using static PriviNia.Tests.Sage100ContractorApi.ScriptedKernel;

namespace PriviNia.Tests.Sage100ContractorApi
{
    public class XmlApiClientTests
    {
        /// <summary>
        /// The client rejects requests until Open is called, so this helper opens it before handing
        /// it back. The kernel comes from the test, so the client's Dispose leaves it alone.
        /// </summary>
        private static Sage100ContractorXmlApiClient Open(ScriptedKernel kernel)
        {
            var client = new Sage100ContractorXmlApiClient(kernel, "01", "Co");
            client.Open();
            return client;
        }

        /// <summary>
        /// Builds the smallest MBXML request that holds one JobAddRq with a single ObjectID, so
        /// each recorded request's id can be read back.
        /// </summary>
        private static XElement AddRequest(string id) => XElement.Parse(
            $"<api:MBXML xmlns:api=\"http://sage100contractor.com/api\"><MBXMLMsgsRq><JobAddRq><ObjectRef><ObjectID>{id}</ObjectID></ObjectRef></JobAddRq></MBXMLMsgsRq></api:MBXML>");

        [Fact]
        public void A_duplicate_is_sent_again_with_the_next_id()
        {
            // Answers status 12001 only for ObjectID 41 and success for any other id. This lets
            // the test see the client resend with 42 and return the second answer.
            var kernel = new ScriptedKernel(rq => Message(rq).Descendants("ObjectID").Single().Value == "41"
                ? "<JobAddRs statusCode=\"12001\"/>"
                : "<JobAddRs statusCode=\"0\" statusMessage=\"Status OK\"/>");

            var response = Open(kernel).ProcessRequest(AddRequest("41"));

            Assert.True(response.Success);
            Assert.Equal("Status OK", response.StatusMessage);
            // Exactly two requests are recorded: the original and the resend with the incremented
            // id.
            Assert.Equal(new[] { "41", "42" }, kernel.Requests.Select(r => r.Descendants("ObjectID").Single().Value));
        }

        [Theory]
        [InlineData("41", "42")]
        [InlineData("AB.1", "AB.1.1")]
        public void Incremented_ids_count_up_or_get_a_suffix(string id, string next)
        {
            var request = AddRequest(id);
            // A numeric id counts up, so 41 becomes 42. A non-numeric id gets ".1" appended, so
            // AB.1 becomes AB.1.1.
            Assert.Equal(next, Sage100ContractorXmlApiClient.IncrementObjectId(request).Descendants("ObjectID").Single().Value);
            // IncrementObjectId returns a new element and leaves the request passed in unchanged.
            Assert.Equal(id, request.Descendants("ObjectID").Single().Value);
        }

        [Fact]
        public void Any_other_error_status_is_thrown_with_its_code()
        {
            // Every request gets status 3120, which is not the 12001 code that triggers a resend.
            var kernel = new ScriptedKernel(rq => "<JobAddRs statusCode=\"3120\" statusMessage=\"Not found\"/>");

            var ex = Assert.Throws<Exception>(() => Open(kernel).ProcessRequest(AddRequest("41")));

            // ProcessRequest throws a plain Exception whose message starts with the status code.
            // It sends only one request, because no resend applies to this code.
            Assert.StartsWith("Error 3120 occured", ex.Message);
            Assert.Single(kernel.Requests);
            // MakeRequest on a second client over the same kernel does not throw. It returns the
            // failure, carrying statusMessage as ErrorMessage.
            var failed = Open(kernel).MakeRequest(AddRequest("41"));
            Assert.False(failed.Success);
            Assert.Equal("Not found", failed.ErrorMessage);
        }

        [Fact]
        public void An_error_after_a_duplicate_is_thrown()
        {
            // The first answer is 12001 and the resend with 42 gets 3120, so the error of the
            // resent request is the one ProcessRequest throws.
            var kernel = new ScriptedKernel(rq => Message(rq).Descendants("ObjectID").Single().Value == "41"
                ? "<JobAddRs statusCode=\"12001\"/>"
                : "<JobAddRs statusCode=\"3120\" statusMessage=\"Not found\"/>");

            var ex = Assert.Throws<Exception>(() => Open(kernel).ProcessRequest(AddRequest("41")));

            Assert.StartsWith("Error 3120 occured", ex.Message);
        }

        [Fact]
        public void The_company_name_of_a_next_number_query_is_escaped_once()
        {
            // The rowset's only ObjectID is 3, so GetNextId gives 4.
            var kernel = new ScriptedKernel(rq => Rows("ObjectID", 10, "3"));
            var client = new Sage100ContractorXmlApiClient(kernel, "01", "Smith & Sons");
            client.Open();

            Assert.Equal(4, client.GetNextId("Job"));
            // Reading the Company element back gives the raw name with its ampersand, so the name
            // was encoded exactly once when serialised.
            Assert.Equal("Smith & Sons", kernel.Requests.Single().Descendants("Company").Single().Value);
        }

        [Fact]
        public void Next_numbers_are_one_past_the_highest()
        {
            // The invoice rows "00041" and "7" are compared as numbers, so the highest is 41 and
            // the next is 42; a string comparison would give 8. Any other SQL gets an empty
            // ObjectID rowset.
            var kernel = new ScriptedKernel(rq => Sql(rq) == "SELECT InvoiceNumber FROM ARInvoice" ? Rows("InvoiceNumber", 15, "00041", "7") : Rows("ObjectID", 10));
            var client = Open(kernel);

            Assert.Equal(42, client.GetNextARInvoiceNumber());
            // An empty rowset gives next id 1.
            Assert.Equal(1, client.GetNextId("Vendor"));
        }

        /// <summary>
        /// Row type for QuerySqlApi. Its type name becomes the table in the generated SELECT, and
        /// its property names are matched to row attributes.
        /// </summary>
        public class CostType
        {
            public int ObjectID { get; set; }
            public string Name { get; set; }
            public decimal? Rate { get; set; }
        }

        [Fact]
        public void Sql_rows_are_read_into_typed_objects()
        {
            // The first row has a Memo attribute with no matching property, and the second row
            // omits Rate. Unknown attributes are therefore ignored, and a missing attribute leaves
            // its property null.
            var kernel = new ScriptedKernel(rq =>
                "<SQLRunRs statusCode=\"0\"><xml xmlns:z=\"#RowsetSchema\" xmlns:rs=\"urn:schemas-microsoft-com:rowset\"><rs:data>" +
                "<z:row ObjectID=\"1\" Name=\"Labor\" Rate=\"12.5\" Memo=\"x\"/><z:row ObjectID=\"2\" Name=\"Material\"/></rs:data></xml></SQLRunRs>");

            var rows = Open(kernel).QuerySqlApi<CostType>().ToList();

            Assert.Equal("SELECT * FROM CostType", Sql(kernel.Requests.Single()));
            Assert.Equal(new[] { 1, 2 }, rows.Select(r => r.ObjectID));
            Assert.Equal(new decimal?[] { 12.5m, null }, rows.Select(r => r.Rate));
            Assert.Equal("Material", rows[1].Name);
        }

        [Fact]
        public void Requests_need_an_open_client_and_dispose_leaves_a_supplied_kernel()
        {
            var kernel = new ScriptedKernel(rq => Rows("ObjectID", 10, "3"));
            var client = new Sage100ContractorXmlApiClient(kernel, "01", "Co");

            // Before Open, any request throws InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => client.GetObjectRefs("Job"));
            client.Dispose();
            // Disposing a client that was never opened does not dispose the kernel given to its
            // constructor.
            Assert.Equal(0, kernel.Disposed);
            client.Open();
            Assert.Equal(new[] { "3" }, client.GetObjectRefs("Job"));
            client.Dispose();
            // A second Dispose is allowed and still leaves the supplied kernel undisposed. After
            // dispose the client refuses requests again.
            client.Dispose();
            Assert.Equal(0, kernel.Disposed);
            Assert.Throws<InvalidOperationException>(() => client.GetObjectRefs("Job"));
        }

        [Fact]
        public void Expanding_leaves_an_empty_date_empty()
        {
            // An empty WorkDate stays empty instead of being given a date value.
            var expanded = XElement.Parse("<Rq><WorkDate></WorkDate></Rq>").ExpandSage100Xml();

            Assert.Equal("<Rq><WorkDate></WorkDate></Rq>", expanded.ToString(SaveOptions.DisableFormatting));
        }

        [Fact]
        public void Expanding_wraps_ids_and_refs_and_flattening_undoes_it()
        {
            // CostCodeID, PaygroupID and CostTypeID sit inside Line in that order, VendorRef holds
            // a bare number, and WorkDate carries a time part.
            var flat = XElement.Parse("<Rq><Line><CostCodeID>1</CostCodeID><PaygroupID>9</PaygroupID><CostTypeID>2</CostTypeID></Line>" +
                                      "<VendorRef>2047</VendorRef><WorkDate>2017-11-17T08:30:00</WorkDate></Rq>");

            var expanded = flat.ExpandSage100Xml();

            // The IDs of a nested element end up in its first ObjectRef; PaygroupID is never wrapped.
            Assert.Equal("<Rq><Line><ObjectRef><CostCodeID>1</CostCodeID><CostTypeID>2</CostTypeID></ObjectRef><PaygroupID>9</PaygroupID></Line>" +
                         "<VendorRef><ObjectID>2047</ObjectID></VendorRef><WorkDate>2017-11-17</WorkDate></Rq>", expanded.ToString(SaveOptions.DisableFormatting));
            // Flattening removes the ObjectRef wrappers but keeps the wrapped ids ahead of
            // PaygroupID and the date without its time, so the round trip does not restore the
            // input exactly.
            Assert.Equal("<Rq><Line><CostCodeID>1</CostCodeID><CostTypeID>2</CostTypeID><PaygroupID>9</PaygroupID></Line><VendorRef>2047</VendorRef><WorkDate>2017-11-17</WorkDate></Rq>",
                expanded.FlattenSage100Xml().ToString(SaveOptions.DisableFormatting));
            // Expanding builds a new tree: the input's VendorRef still holds its bare number.
            Assert.Equal("<VendorRef>2047</VendorRef>", flat.Element("VendorRef").ToString());
        }

        [Fact]
        public void A_post_response_without_a_given_id_reads_it_from_the_response()
        {
            // Wraps one response message in the MBXML and MBXMLMsgsRs envelope that
            // ApiPostSingleResponse reads.
            XmlResponse Response(string message) => new XmlResponse { Response = XElement.Parse($"<MBXML><MBXMLMsgsRs>{message}</MBXMLMsgsRs></MBXML>") };

            var withId = new ApiPostSingleResponse<string>(Response("<JobAddRs statusCode=\"0\"><ObjectRef><ObjectID>13</ObjectID></ObjectRef></JobAddRs>"));
            var withoutId = new ApiPostSingleResponse<string>(Response("<JobAddRs statusCode=\"0\"/>"));
            var failed = new ApiPostSingleResponse<string>(Response("<JobAddRs statusCode=\"4131\"><ObjectRef><ObjectID>13</ObjectID></ObjectRef></JobAddRs>"));

            Assert.Equal("13", withId.NewId);
            Assert.False(withId.ErrorParsingId);
            Assert.Null(withoutId.NewId);
            // A successful response without an ObjectRef sets ErrorParsingId.
            Assert.True(withoutId.ErrorParsingId);
            // A non-zero status gives no id even when the response carries one, and this is not
            // counted as a parse error.
            Assert.Null(failed.NewId);
            Assert.False(failed.ErrorParsingId);
            // The two-argument constructor rejects a null second argument.
            Assert.Throws<ArgumentNullException>(() => new ApiPostSingleResponse<string>(withId.XmlResponse, null));
        }
    }
}
