/*
 * Handles a queued action that upserts a batch of invoices through an HTTP API client and reports,
 * entry by entry, which ones succeeded and which failed. The top-level Company_Code is moved onto
 * each entry of arInvoices, and each entry gets date fixes and default values before the whole
 * object is posted with a token fetched for that company. A failed HTTP response fails the action.
 * Otherwise CheckResponses splits the entries into errors (response entries with an Error_Message)
 * and successes, and the action fails only if nothing succeeded. Each successful invoice is then
 * read back from the company's SQL database and returned as an upsert cache change.
 */
using Dapper;
using GnetLogger;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Attachments.Spectrum.Api.Models.Token;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.Extensions;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.invoices.upsert
{
    /// <summary>
    /// Runs one batch upsert per queued action. Partial success counts as success: the outcome
    /// carries both lists, and errors alone fail the action only when no entry succeeded.
    /// </summary>
    public class UpsertManyHandler : SpectrumActionHandlerBase
    {
        /// <summary>
        /// JSON property names used in the outgoing entries, in the API's reply, in the rows read
        /// back from SQL, and as the four parts of the cache key.
        /// </summary>
        private const string COMPANY_CODE_TOKEN = "Company_Code";
        private const string CUSTOMER_CODE_TOKEN = "Customer_Code";
        private const string INVOICE_OR_TRANSACTION_TOKEN = "Invoice_Or_Transaction";
        private const string TRANSACTION_TYPE_TOKEN = "Transaction_Type";
        private const string INVOICES_ARRAY_TOKEN = "arInvoices";
        private const string ERROR_MESSAGE_TOKEN = "Error_Message";

        /// <summary>
        /// Resolved once in the constructor and reused for every action this handler processes.
        /// </summary>
        private readonly IApiClient _invoiceMultiLineApi;

        public UpsertManyHandler(ILogger logger, SpectrumSystemConfig spectrumSystemConfig, IApiClientResolver apiClientResolver, ServiceConfigurationBase serviceConfig) : base(logger, spectrumSystemConfig, apiClientResolver, serviceConfig)
        {
            _invoiceMultiLineApi = apiClientResolver.GetApiClientByName("AR_INVOICE_API ");
        }

        /// <summary>
        /// The steps run in a fixed order. Parse the input, validate and sanitize the entries,
        /// authenticate, post, check the HTTP status, classify the entries, then read back the
        /// saved invoices. Each early return produces a Failed outcome instead of throwing.
        /// </summary>
        protected override async Task<QueuedActionHandlerOutcome> InternalHandleQueuedActionAsync(Core.InterfaceSystem.ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            var input = JObject.Parse(actionInstance.InputJson);

            // The company code is read first and then removed from the root. After this it exists
            // only on each entry, where SanitizeEntries adds it, and it is passed separately to
            // the token, connection-string and cache-key steps.
            string companyCode = input.Value<string>(COMPANY_CODE_TOKEN);
            input.Remove(COMPANY_CODE_TOKEN);

            // Only a missing property is rejected. An empty array passes this check, reaches the
            // API, and ends in a failure with no errors because there are no successes.
            if (input[INVOICES_ARRAY_TOKEN] is null)
            {
                return QueuedActionHandlerOutcome.Failed(ErrorResponseExtensions.CreateBadRequestResponse("Invoices are required."));

            }

            // Mutates input in place, so the object posted below is the sanitized one, each entry
            // now carrying Company_Code.
            SanitizeEntries(input, companyCode);

            // A token error stops the action before any request is sent.
            var tokenResult = await GetAuthenticationToken(companyCode, cancellationToken);
            if (tokenResult.GetErrorResult() is ActionErrorResponseV1 errorTokenResult)
            {
                return QueuedActionHandlerOutcome.Failed(errorTokenResult);
            }

            var response = await _invoiceMultiLineApi.PostAllAsync(input, cancellationToken, tokenResult.AccessToken);

            // This check must come before CheckResponses: GetSuccessfulResponses returns null for
            // an unsuccessful response, and CheckResponses calls ToList on that result.
            if (GetUnsuccessfulResponse(response) is ActionErrorResponseV1 errorResult)
            {
                return QueuedActionHandlerOutcome.Failed(errorResult);
            }

            var responseResult = CheckResponses(response);
            // An empty success list fails the whole action with every entry error merged into one
            // response.
            if (!responseResult.Successes.Any())
            {
                return QueuedActionHandlerOutcome.Failed(responseResult.FlattenErrors());
            }

            var changes = await GetCacheChanges(responseResult, companyCode, cancellationToken);

            return QueuedActionHandlerOutcome.Successful(responseResult, changes);
        }

        /// <summary>
        /// Opens one SQL connection for the company and reuses it for every successful entry. Each
        /// lookup is parameterised by the handler's company code plus the entry's customer,
        /// invoice-or-transaction and transaction type. GetInvoice may yield several tokens, and
        /// all of them are collected. The result maps the cache name ar/1/data/invoices to an array
        /// of (key, "upsert", invoice) tuples.
        /// </summary>
        private async Task<Dictionary<string, object>> GetCacheChanges(UpsertManyResult result, string companyCode, CancellationToken cancellationToken)
        {
            var savedInvoices = new List<JToken>(result.Successes.Count);

            var dataReader = new InvoicesDataReader(SystemConfig, Logger);
            // If no config exists for the company, the null-conditional passes a null connection
            // string to SqlConnection, and the failure then comes from OpenAsync.
            using (var connection = new SqlConnection(SystemConfig.GetCompanyConfig(companyCode)?.ConnectionString))
            {
                await connection.OpenAsync(cancellationToken);
                foreach (var success in result.Successes)
                {
                    var customerCode = success.CustomerCode;
                    var invoiceOrTransaction = success.InvoiceOrTransaction;
                    var transactionType = success.TransactionType;

                    var dynamicParameter = new DynamicParameters();
                    dynamicParameter.Add("@Company_Code", companyCode);
                    dynamicParameter.Add("@Customer_Code", customerCode);
                    dynamicParameter.Add("@Invoice_Or_Transaction", invoiceOrTransaction);
                    dynamicParameter.Add("@Transaction_Type", transactionType);

                    var invoices = dataReader.GetInvoice(connection, dynamicParameter);
                    savedInvoices.AddRange(invoices);
                }
            }

            return new Dictionary<string, object>
            {
                { "ar/1/data/invoices", JArray.FromObject(savedInvoices.Select(invoice =>
                // The key to the added cache entry: concatenation of all the fields in the ref ID.
                (GetCacheKey(invoice),
                // The type of modification made to the cache entry: upsert or delete
                "upsert",

                // The value of the newly added cache entry: the object itself.
                 invoice
                ))) }
            };
        }

        /// <summary>
        /// Builds successes from the entries that were sent, not from the reply. Entries whose
        /// Error_Message is blank are kept, and then any entry whose InvoiceKey matches a key in
        /// the error dictionary is dropped. Missing key fields become empty strings and present
        /// ones are trimmed, so a match with an error requires both sides to be trimmed the same
        /// way. Because the query is deferred, the caller's ToList is what runs it.
        /// </summary>
        static IEnumerable<EntrySuccess> GetSuccessfulResponses(ApiResponse<JToken> response, IDictionary<InvoiceKey, EntryError> errors)
        {
            if (response.IsUnsuccessful) return null;
            var successes = response.RequestObject[INVOICES_ARRAY_TOKEN]
            .Where(i => string.IsNullOrWhiteSpace(i[ERROR_MESSAGE_TOKEN]?.ToString()))
            .Select(entry =>
            {
                return new EntrySuccess
                {
                    CompanyCode = entry[COMPANY_CODE_TOKEN]?.ToString().Trim() ?? string.Empty,
                    CustomerCode = entry[CUSTOMER_CODE_TOKEN]?.ToString().Trim() ?? string.Empty,
                    InvoiceOrTransaction = entry[INVOICE_OR_TRANSACTION_TOKEN]?.ToString().Trim() ?? string.Empty,
                    TransactionType = entry[TRANSACTION_TYPE_TOKEN]?.ToString().Trim() ?? string.Empty,
                };
            });
            // With no errors the filter is skipped and the unfiltered sequence is returned.
            if (errors.Count == 0) return successes;

            return successes.Where(invoice => !errors.ContainsKey(invoice));

        }

        /// <summary>
        /// Returns null when the response succeeded, so callers can test the result with a pattern
        /// match. Otherwise the code is the status code's enum name, such as "BadRequest". The text
        /// comes from the first available of the response body's "message", its "error", or the
        /// whole body, and falls back to a fixed message when the body is null.
        /// </summary>
        static ActionErrorResponseV1 GetUnsuccessfulResponse(ApiResponse<JToken> response)
        {
            if (response.IsSuccessful) return null;
            return new ActionErrorResponseV1
            {
                Code = response.ResponseMessage.StatusCode.ToString(),
                Errors =
                [
                    new ActionError
                    {
                        Text = (response?.ResponseObject?["message"] ?? response?.ResponseObject?["error"] ?? response?.ResponseObject)?.ToString() ?? "An unknown error ocurred on Invoice API",
                        //If We have more endpoints we may define source from response
                        Source = ["Spectrum REST API"]
                    }
                ]
            };
        }

        /// <summary>
        /// Reads arInvoices from the API reply and turns each entry with a non-blank Error_Message
        /// into an EntryError. The error has the fixed code "Bad Request", a text naming the four
        /// key fields, and the raw message under Details. Returns null when the reply has no
        /// arInvoices; CheckResponses treats that as no errors.
        /// </summary>
        static IEnumerable<EntryError> GetResponsesWithErrorMessages(ApiResponse<JToken> responses)
        {
            var results = responses.ResponseObject[INVOICES_ARRAY_TOKEN];
            if (results is null) return null;

            return results.Where(i => !string.IsNullOrWhiteSpace(i[ERROR_MESSAGE_TOKEN]?.ToString()))
            .Select(entry =>
            {
                var error = new EntryError
                {
                    CompanyCode = entry[COMPANY_CODE_TOKEN]?.ToString().Trim() ?? string.Empty,
                    CustomerCode = entry[CUSTOMER_CODE_TOKEN]?.ToString().Trim() ?? string.Empty,
                    InvoiceOrTransaction = entry[INVOICE_OR_TRANSACTION_TOKEN]?.ToString().Trim() ?? string.Empty,
                    TransactionType = entry[TRANSACTION_TYPE_TOKEN]?.ToString().Trim() ?? string.Empty,
                    ActionError = new ActionErrorResponseV1
                    {
                        Code = "Bad Request",
                        Errors =
                        [
                            new ActionError
                            {
                                Text =  $"Error in Company_Code: {entry[COMPANY_CODE_TOKEN]} Customer_Code: {entry[CUSTOMER_CODE_TOKEN]} Invoice_Or_Transaction:{entry[INVOICE_OR_TRANSACTION_TOKEN]} Transaction_Type: {entry[TRANSACTION_TYPE_TOKEN]}" ,
                                Details = new Dictionary<string, object>{
                                    {ERROR_MESSAGE_TOKEN, entry[ERROR_MESSAGE_TOKEN].ToString()}
                                },
                                Source = ["Spectrum REST API"]
                            }
                        ]
                    }
                };

                return error;
            });
        }

        /// <summary>
        /// Errors are indexed by InvoiceKey so that GetSuccessfulResponses can exclude them.
        /// ToDictionary throws if two error entries produce equal keys. Both lists are built
        /// eagerly so the result no longer depends on the response.
        /// </summary>
        static UpsertManyResult CheckResponses(ApiResponse<JToken> response)
        {
            var responsesWithErrorMessages = (GetResponsesWithErrorMessages(response) ?? Enumerable.Empty<EntryError>()).ToDictionary(item => (InvoiceKey)item, item => item);

            var entrySuccesses = GetSuccessfulResponses(response, responsesWithErrorMessages).ToList();
            var entryErrors = responsesWithErrorMessages.Select(item => item.Value).ToList();

            return new UpsertManyResult()
            {
                Errors = entryErrors,
                Successes = entrySuccesses
            };

        }

        /// <summary>
        /// invoice header scalar types
        /// String: 'Company_Code', 'Customer_Code', 'Invoice_Or_Transaction', 'Transaction_Type', 'Terms_Code', 'Salesperson_Code', 'Sales_Tax_Code', 'Sales_Tax_Amount', 'VAT_Code', 'Total_VAT_Amount', 'Asset_Cost_Center', 'Print_Job_Address_Flag'
        /// Integer: 'Retention_Percent'
        // Date: 'GL_Date', 'Invoice_Date'
        /// Invoice detail:
        // String: 'Unit_Of_Measure', 'Detail_Description', 'Quantity', 'Income_Cost_Center', 'Taxable_Flag', 'Message', GL_Account
        /// Integer: 'Line_Extension'
        /// </summary>
        static void SanitizeEntryDetail(JObject inputJObject)
        {
            inputJObject.SetDefaultValue("Unit_Of_Measure", "");
            inputJObject.SetDefaultValue("Detail_Description", "");
            inputJObject.SetDefaultValue("Line_Extension", 0);
            inputJObject.SetDefaultValue("Quantity", 0);
            inputJObject.SetDefaultValue("Income_Cost_Center", "");
            inputJObject.SetDefaultValue("Taxable_Flag", "");
            inputJObject.SetDefaultValue("Message", "");
            inputJObject.SetDefaultValue("GL_Account", "");
        }

        /// <summary>
        /// Normalises one invoice header in place. GL_Date and Invoice_Date go through
        /// FixDateFormat, optional header fields get defaults of "" or 0, and invoiceDetails is
        /// made into an array whose object items are each passed to SanitizeEntryDetail.
        /// </summary>
        static void SanitizeEntry(JObject inputJObject)
        {
            /// invoice date scalar types
            /// String: 'Company_Code', 'Customer_Code', 'Invoice_Or_Transaction', 'Transaction_Type', 'Terms_Code', 'Salesperson_Code', 'Sales_Tax_Code', 'Sales_Tax_Amount', 'VAT_Code', 'Total_VAT_Amount', 'Asset_Cost_Center', 'Print_Job_Address_Flag'
            /// Integer: 'Retention_Percent'
            /// Date: 'GL_Date', 'Invoice_Date'

            /// fix date format
            inputJObject.FixDateFormat("GL_Date");
            inputJObject.FixDateFormat("Invoice_Date");

            inputJObject.SetDefaultValue("Terms_Code", "");
            inputJObject.SetDefaultValue("Salesperson_Code", "");
            inputJObject.SetDefaultValue("Sales_Tax_Code", "");
            inputJObject.SetDefaultValue("Sales_Tax_Amount", "");
            inputJObject.SetDefaultValue("Retention_Percent", 0);
            inputJObject.SetDefaultValue("VAT_Code", "");
            inputJObject.SetDefaultValue("Total_VAT_Amount", "");

            inputJObject.SetDefaultValue("Asset_Cost_Center", "");
            inputJObject.SetDefaultValue("Print_Job_Address_Flag", "");


            // A missing, null or non-array invoiceDetails is replaced with an empty array. Remove
            // comes first because JObject.Add throws when the property already exists.
            if (inputJObject["invoiceDetails"] is not JArray)
            {
                inputJObject.Remove("invoiceDetails");
                inputJObject.Add("invoiceDetails", new JArray());
            }

            // OfType<JObject> skips array items that are not objects, and they are left unchanged.
            foreach (JObject inv in inputJObject["invoiceDetails"].Children().OfType<JObject>())
            {
                SanitizeEntryDetail(inv);
            }

            // Fields
            // Company_Code, Customer_Code, Invoice_Or_Transaction,Transaction_Type, GL_Date,
            // Invoice_Date,Terms_Code, Salesperson_Code,Sales_Tax_Code, Sales_Tax_Amount,
            // Retention_Percent,VAT_Code, Total_VAT_Amount, Asset_Cost_Center, Print_Job_Address_Flag
        }

        /// <summary>
        /// Adds the company code to each object entry and then sanitizes it. JObject.Add throws if
        /// an entry already carries Company_Code, so callers must not send it per entry.
        /// </summary>
        static void SanitizeEntries(JObject inputJObject, string companyCode)
        {
            foreach (JObject inv in inputJObject[INVOICES_ARRAY_TOKEN].Children().OfType<JObject>())
            {
                inv.Add(COMPANY_CODE_TOKEN, companyCode);
                SanitizeEntry(inv);
            }
        }

        private static string GetCacheKey(JToken invoice)
        {
            var builder = new StringBuilder("natural/");
            builder.Append(Uri.EscapeDataString(invoice[COMPANY_CODE_TOKEN].ToString()));
            builder.Append("/");
            builder.Append(Uri.EscapeDataString(invoice[CUSTOMER_CODE_TOKEN].ToString()));
            builder.Append("/");
            builder.Append(Uri.EscapeDataString(invoice[INVOICE_OR_TRANSACTION_TOKEN].ToString()));
            builder.Append("/");
            builder.Append(Uri.EscapeDataString(invoice[TRANSACTION_TYPE_TOKEN].ToString()));

            return builder.ToString();
        }
    }

    /// <summary>
    /// Result of classifying one batch. It is returned as part of a successful outcome, or reduced
    /// with FlattenErrors when nothing succeeded.
    /// </summary>
    public class UpsertManyResult
    {
        public List<EntrySuccess> Successes { get; set; }
        public List<EntryError> Errors { get; set; }

        /// <summary>
        /// Concatenates the ActionError lists of every entry error into one response and takes the
        /// code from the first entry. With no entry errors the code is null and the list is empty.
        /// </summary>
        public ActionErrorResponseV1 FlattenErrors()
        {
            var flattenErrors = Errors.SelectMany(item => item.ActionError.Errors).ToList();
            string code = Errors.FirstOrDefault()?.ActionError.Code;
            return new ActionErrorResponseV1
            {
                Code = code,
                Errors = flattenErrors
            };
        }
    }

    /// <summary>
    /// Pairs an entry's key fields with the error built from its Error_Message. The key also serves
    /// as its own dictionary key in CheckResponses.
    /// </summary>
    public class EntryError : InvoiceKey
    {

        public ActionErrorResponseV1 ActionError { get; set; }
    }
    public class EntrySuccess : InvoiceKey
    {
    }
}
