/*
 * Tests for the SeltaZa part. The SOAP client extensions are called by reflection against a
 * LocalServer that records each request and answers with an envelope built by SoapReply, and the
 * tests check both the sent XML and the parsed ServiceResponse. Other tests cover the CSV export
 * of AP invoices, the two-way model mapping from ModelMapper.GetMapper, the paged SELECT text of
 * the uploader, and data-annotation validation of a GL account.
 */
using System;
using System.Linq;
using PriviNia.Partners.SeltaZa;
using PriviNia.Partners.SeltaZa.Models;
using PriviNia.Partners.SeltaZa.RemoteDatabase;
using PriviNia.Partners.SeltaZa.Sdx;
using Xunit;
using Csv = PriviNia.Partners.SeltaZa.Csv;

namespace PriviNia.Tests.SeltaZaPart
{
    public class RuleTests
    {
        /// <summary>
        /// The operation's return data is wrapped in a SOAP envelope whose Body holds an
        /// {operation}Response element containing returnArray, the shape the client parses a reply
        /// from.
        /// </summary>
        private static string SoapReply(string operation, string returnData) =>
            "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
            $"<{operation}Response xmlns=\"http://www.northgate-is.com/proiv/webservices/types\"><returnArray xmlns=\"\">{returnData}</returnArray></{operation}Response></soap:Body></soap:Envelope>";

        [Fact]
        public void Add_customer_sends_the_customer_to_the_spectrum_web_service_and_reads_its_error_reply()
        {
            // An error reply with code E12 that names the column Customer_Code.
            var reply = SoapReply("AddCustomer", "<returnData><response><error_code>E12</error_code><desc>Duplicate</desc><column>Customer_Code</column></response></returnData>");
            // The server answers every request with status 200 and the same reply.
            using (var spectrum = new LocalServer(r => (200, reply)))
            {
                var customer = new Customer { Code = "C9", Name = "Acme", City = "Reno", TermsCode = null };
                // The web service clients derive from System.Web.Services types that the test project
                // does not reference: the client and its extension are reached by reflection.
                var service = Activator.CreateInstance(typeof(SdxExtensions).Assembly.GetType("PriviNia.Partners.SeltaZa.Sdx.AddCustomerService"), spectrum.Root);
                // The extension is static, so the first argument of Invoke is null. The client
                // instance comes first in the argument array, followed by the remaining arguments
                // and the customer.
                var response = (ServiceResponse) typeof(SdxExtensions).GetMethod("AddCustomer").Invoke(null, new[] { service, "AUTH", Guid.Empty, "U01", customer });

                // Single() also checks that the call sent exactly one request.
                var request = spectrum.Requests.Single();
                Assert.EndsWith("/ws/AddCustomer", request.Path);
                Assert.Contains("<Customer_Code xmlns=\"\">C9</Customer_Code>", request.Text);
                Assert.Contains("<City xmlns=\"\">Reno</City>", request.Text);
                // A null TermsCode is still sent, as an empty self-closing element.
                Assert.Contains("<Terms_Code xmlns=\"\" />", request.Text);
                // An error code in the reply makes the response unsuccessful, and the code and
                // column are copied into it.
                Assert.False(response.IsSuccessful);
                Assert.Equal(("E12", "Customer_Code"), (response.ErrorCode, response.ErrorColumn));
            }
        }

        [Fact]
        public void Pre_time_card_without_a_day_of_month_sends_todays_day_number()
        {
            using (var spectrum = new LocalServer(r => (200, SoapReply("PreTimeCard", "<returnData><response><error_code>E1</error_code></response></returnData>"))))
            {
                var service = Activator.CreateInstance(typeof(SdxExtensions).Assembly.GetType("PriviNia.Partners.SeltaZa.Sdx.PreTimeCardService"), spectrum.Root);
                // Only Employee_Code is set, so the work date is left for the client to fill in.
                typeof(SdxExtensions).GetMethod("AddPreTimeCard").Invoke(null, new[] { service, "AUTH", Guid.Empty, "U01", new PreTimeCard { Employee_Code = "E1" } });

                // The day number is taken from the UTC clock, so the test expects today's UTC day.
                Assert.Contains($"<Work_Date xmlns=\"\">{DateTime.UtcNow.Day}</Work_Date>", spectrum.Requests.Single().Text);
            }
        }

        [Fact]
        public void Ap_invoice_csv_is_the_header_line_then_one_line_per_detail_of_the_organization()
        {
            // h2 belongs to organization 8 and has no details, so it must not produce an invoice.
            var headers = new[]
            {
                new ApInvoiceHeader { Id = "h1", OrganizationId = 7, RecordId = "H", VendorCode = "V1", InvoiceNumber = "2024-03-07", InvoiceDate = new DateTime(2024, 3, 7), BatchCode = "B0123", InvoiceAmount = 12.5m, SourceFilename = "a.csv" },
                new ApInvoiceHeader { Id = "h2", OrganizationId = 8, RecordId = "H", VendorCode = "V2" }
            };
            var details = new[]
            {
                new ApInvoiceDetail { ApInvoiceHeaderId = "h1", OrganizationId = 7, RecordId = "D", VendorCode = "V1", Amount = 5m },
                new ApInvoiceDetail { ApInvoiceHeaderId = "h1", OrganizationId = 7, RecordId = "D", VendorCode = "V1", Amount = 7.5m }
            };

            // The mapper is scoped to organization 7, leaving h1 and its two details.
            // StripOutLetters removes the letter from the batch code "B0123", which then appears
            // as 123 in the header line.
            var invoice = Assert.Single(new CsvImportMapper(headers, details, 7, new CsvImportMapperOptions { BatchCodeParsingOption = Csv.CsvMapper.BatchCodeParsingOption.StripOutLetters }).GetApInvoices());
            // Empty entries are dropped so that a trailing line break does not count as an extra
            // line.
            var lines = invoice.ToCsvString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

            Assert.Equal(3, lines.Length);
            // The date 7 March 2024 is written as 03072024, month then day then four-digit year,
            // in the third and fifth fields.
            Assert.StartsWith("H,V1,03072024,,03072024,,123,", lines[0]);
            // Amounts are written with two decimals: 12.5 becomes 12.50, and the details become
            // 5.00 and 7.50.
            Assert.Contains(",12.50,", lines[0]);
            Assert.StartsWith("D,V1,,,,5.00,", lines[1]);
            Assert.StartsWith("D,V1,,,,7.50,", lines[2]);
            Assert.Equal("a.csv", invoice.SourceFilename);
        }

        [Fact]
        public void Mapper_turns_spectrum_rows_into_service_database_records_and_time_cards_back()
        {
            var mapper = ModelMapper.GetMapper();

            // Source columns map to the renamed model properties, such as Address_1 to Address1
            // and Zip_Code to ZipCode.
            var customer = mapper.Map<Customer>(new CR_CUSTOMER_MASTER_MC { Company_Code = "U01", Customer_Code = "C9", Address_1 = "1 Main", Zip_Code = "89501", Terms_Code = "N30" });
            Assert.Equal(("U01", "C9", "1 Main", "89501", "N30"), (customer.CompanyCode, customer.Code, customer.Address1, customer.ZipCode, customer.TermsCode));

            var calendar = mapper.Map<PayCycleCalendar>(new PR_PAY_CYCLE_CALENDAR { Company_Code = "U01", Text = "Weekly", PC1 = new DateTime(2024, 3, 7), PD1 = 12.5m, BJCCP2 = new DateTime(2024, 3, 9), Note52 = "Year end" });
            // No code is supplied for the calendar, so Code stays null, while the dated and
            // numbered columns are copied unchanged.
            Assert.Equal(("U01", null, "Weekly", new DateTime(2024, 3, 7), 12.5m, new DateTime(2024, 3, 9), "Year end"),
                (calendar.CompanyCode, calendar.Code, calendar.Text, calendar.PC1, calendar.PD1, calendar.BJCCP2, calendar.Note52));

            // In the reverse direction, Code becomes System_Key and Hours_Employee becomes Hours.
            var card = mapper.Map<PR_PRE_TIME_CARD_MC>(new PreTimeCard { CompanyCode = "U01", Code = "K1", Employee_Code = "E1", Hours_Employee = 7.5m });
            Assert.Equal(("U01", "K1", "E1", 7.5m), (card.Company_Code, card.System_Key, card.Employee_Code, card.Hours));
        }

        [Fact]
        public void Photo_of_an_onboarded_employee_goes_under_the_code_the_employee_was_sent_with()
        {
            var image = ModelMapper.GetMapper().Map<PriviNia.Partners.SeltaZa.Models.ApiModels.EmployeeImage>(
                new EmployeeImage { CompanyCode = "U01", EmployeeOnBoard = new EmployeeOnBoard { Code = "E7", PurposedEmployeeCode = "E9" } });
            // The image takes the onboarded employee's Code, E7, and not PurposedEmployeeCode, E9.
            Assert.Equal(("U01", "E7"), (image.CompanyCode, image.EmployeeCode));
        }

        [Fact]
        public void Uploader_pages_each_spectrum_table_by_its_unique_key()
        {
            // The two arguments become OFFSET and FETCH NEXT, so 2000 and 1000 give rows 2001 to
            // 3000.
            var vendors = SeltaZaUploaderBase.GetSelectSql<VN_VENDOR_MASTER_MC>(2000, 1000);
            Assert.Contains("FROM VN_VENDOR_MASTER_MC WITH (NOLOCK)", vendors);
            Assert.Contains("WHERE Company_Code IN @CompanyCodes", vendors);
            // Ordering by the unique key keeps successive pages from overlapping or skipping rows.
            Assert.Contains("ORDER BY Company_Code, Vendor_Code", vendors);
            Assert.Contains("OFFSET 2000 ROWS FETCH NEXT 1000 ROWS ONLY", vendors);

            // A table without a company column is read whole; details of purchase orders take the
            // date of their header.
            Assert.DoesNotContain("WHERE", SeltaZaUploaderBase.GetSelectSql<PA_PHONE_MASTER>(0, 10));
            // Purchase order details have no date of their own, so they are joined to their header
            // on PO number and company.
            var poLines = SeltaZaUploaderBase.GetPoSql<PO_PURCHASE_ORDER_DETAIL_MC>(0, 10);
            Assert.Contains("JOIN PO_PURCHASE_ORDER_HEADER_MC h WITH (NOLOCK) ON h.PO_Number = d.PO_Number AND h.Company_Code = d.Company_Code", poLines);
            Assert.Contains("WHERE h.PO_Date_List1 > @PoDate", poLines);

            // ScaleTicket is not one of the tables the uploader knows, and building a query for it
            // throws.
            Assert.Throws<InvalidOperationException>(() => SeltaZaUploaderBase.GetSelectSql<Csv.ScaleTicket>(0, 10));
        }

        [Fact]
        public void Gl_account_with_all_its_fields_passes_its_validation_rules()
        {
            var account = new GL_MASTER_MC
            {
                Company_Code = "U01", GL_Account = "1000", Description = "Cash", Short_Description = "Cash", Account_Type_Code = "A",
                Post_AP_Detail_Flag = "N", Direct_Cost_Flag = "N", Status = "A", All_Cost_Centers = "Y", id = 12
            };
            // Passing true for validateAllProperties checks every validation attribute, not only
            // the required ones.
            Assert.True(System.ComponentModel.DataAnnotations.Validator.TryValidateObject(
                account, new System.ComponentModel.DataAnnotations.ValidationContext(account), null, true));
        }
    }
}
