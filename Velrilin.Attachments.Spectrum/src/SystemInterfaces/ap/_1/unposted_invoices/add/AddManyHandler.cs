using GnetLogger;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Extensions;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Attachments.Spectrum.Api.AP.V1.Invoices;
using Velrilin.Attachments.Spectrum.Api.Models.Token;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.Extensions;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1.unposted_invoices.add
{
    public class AddManyHandler : SpectrumActionHandlerBase
    {
        #region Fields

        private const string INVOICES_ARRAY_TOKEN = "APInvoices";
        private const string COMPANY_CODE_TOKEN = "Company_Code";
        private const string VENDOR_CODE_TOKEN = "Vendor_Code";
        private const string INVOICE_NUMBER_TOKEN = "Invoice_Number";
        private const string INVOICE_TYPE_CODE_TOKEN = "Invoice_Type_Code";
        private const string INVOICE_TYPE_CODE_DEFAULT = "I";
        private const string ERROR_MESSAGE_TOKEN = "Error_Message";
        private const string INVOICE_IMAGES_TOKEN = "Images";
        private const string INVOICE_IMAGEID_TOKEN = "Image_File";

        private readonly InvoiceMultiLineApiClient _invoiceMultiLineApi;
        private readonly IHttpClientFactory _httpClientFactory;
        private ServiceConfigurationBase _serviceConfig;

        #endregion Fields

        #region Constructors

        public AddManyHandler(IHttpClientFactory httpClientFactory, ILogger logger, SpectrumSystemConfig spectrumSystemConfig, IApiClientResolver apiClientResolver, ServiceConfigurationBase serviceConfig) : base(logger, spectrumSystemConfig, apiClientResolver, serviceConfig)
        {
            _invoiceMultiLineApi = apiClientResolver.GetApiClientByName("AP_INVOICE_API ") as InvoiceMultiLineApiClient;
            _invoiceMultiLineApi.SetEndpoint(InvoiceMultiLineApiClient.ActionEnum.Add);
            this._httpClientFactory = httpClientFactory;
            this._serviceConfig = serviceConfig;
        }

        #endregion Constructors

        #region Methods

        protected override async Task<QueuedActionHandlerOutcome> InternalHandleQueuedActionAsync(ActionInstance actionInstance, CancellationToken cancellationToken)
        {
            var input = JObject.Parse(actionInstance.InputJson);
            string companyCode = input.Value<string>(COMPANY_CODE_TOKEN);
            input.Remove(COMPANY_CODE_TOKEN);
            if (input[INVOICES_ARRAY_TOKEN] == null)
            {
                return QueuedActionHandlerOutcome.Failed(ErrorResponseExtensions.CreateBadRequestResponse("Invoices are required."));
            }
            SanitizeEntries(input, companyCode);

            var fileResult = await ProcessFileList(input, this._httpClientFactory);
            if (!string.IsNullOrEmpty(fileResult))
            {
                return QueuedActionHandlerOutcome.Failed(ErrorResponseExtensions.CreateBadRequestResponse(fileResult));
            }

            var tokenResponse = await GetAuthenticationToken(companyCode, cancellationToken);
            if (tokenResponse.GetErrorResult() != null)
            {
                return QueuedActionHandlerOutcome.Failed(tokenResponse.GetErrorResult());
            }

            ApiResponse<JToken> response = await _invoiceMultiLineApi.PostAllAsync(input, cancellationToken, tokenResponse.AccessToken);

            ActionErrorResponseV1 unsuccessfulResponse = GetUnsuccessfulResponse(response);
            if (unsuccessfulResponse != null) { return QueuedActionHandlerOutcome.Failed(unsuccessfulResponse); }

            AddManyResult results = CheckResponses(response);
            if (!results.Successes.Any())
            {
                return QueuedActionHandlerOutcome.Failed(results.FlattenErrors());
            }

            var cacheChanges = await GetCacheChanges(results, companyCode, cancellationToken);

            return QueuedActionHandlerOutcome.Successful(results, cacheChanges);
        }

        private async Task<Dictionary<string, object>> GetCacheChanges(AddManyResult result, string companyCode, CancellationToken cancellationToken)
        {
            var savedInvoices = new List<JToken>(result.Successes.Count);
            var unpostedInvoiceDataReader = new UnpostedInvoicesDataReader(SystemConfig, this.Logger);
            var companyConfig = SystemConfig.GetCompanyConfig(companyCode);
            using (var connection = new SqlConnection(companyConfig.ConnectionString))
            {
                await connection.OpenAsync(cancellationToken);

                //Currently there is an issue in which we need to get each entry one at a time from the data reader.
                foreach (EntrySuccess entrySuccess in result.Successes)
                {
                    var parameters = new Dapper.DynamicParameters();
                    parameters.Add("@CompanyCode", companyCode);
                    parameters.Add("@VendorCode", entrySuccess.VendorCode);
                    parameters.Add("@InvoiceNumber", entrySuccess.InvoiceNumber);
                    parameters.Add("@InvoiceTypeCode", string.IsNullOrEmpty(entrySuccess.InvoiceTypeCode) ? INVOICE_TYPE_CODE_DEFAULT : entrySuccess.InvoiceTypeCode);
                    IEnumerable<JToken> savedInvoice = unpostedInvoiceDataReader.GetInvoice(connection, parameters);
                    savedInvoices.AddRange(savedInvoice);
                }
            }

            return new Dictionary<string, object>
            {
                { "ap/1/data/unposted_invoices", JArray.FromObject(savedInvoices.Select(invoice=>(GetCacheKey(invoice), "upsert", invoice))) }
            };
        }

        private static AddManyResult CheckResponses(ApiResponse<JToken> response)
        {
            var errors = GetResponsesWithErrorMessages(response).ToDictionary(item => (InvoiceKey)item);
            var successful = GetSuccessfulResponses(response, errors)?.ToList();
            var errorList = errors.Select(item => item.Value).ToList();
            var result = new AddManyResult
            {
                Errors = errorList,
                Successes = successful
            };
            return result;
        }

        private static IEnumerable<EntrySuccess> GetSuccessfulResponses(ApiResponse<JToken> response, IDictionary<InvoiceKey, EntryError> errors)
        {
            if (response.IsUnsuccessful) { return null; }

            var allSuccessful = response.RequestObject[INVOICES_ARRAY_TOKEN]
                .Where(i => string.IsNullOrWhiteSpace(i[ERROR_MESSAGE_TOKEN]?.ToString()))
                .Select(entry => {
                    var invoiceType = entry[INVOICE_TYPE_CODE_TOKEN]?.ToString().Trim();
                    return new EntrySuccess
                    {
                        CompanyCode = entry[COMPANY_CODE_TOKEN]?.ToString(),
                        VendorCode = entry[VENDOR_CODE_TOKEN]?.ToString().Trim() ?? string.Empty,
                        InvoiceNumber = entry[INVOICE_NUMBER_TOKEN]?.ToString().Trim() ?? string.Empty,
                        InvoiceTypeCode = string.IsNullOrEmpty(invoiceType) ? INVOICE_TYPE_CODE_DEFAULT : invoiceType,
                    };
                });

            //Only worry about fileterting if there is errors
            return errors.Count == 0 ? allSuccessful : allSuccessful.Where(invoice => !errors.ContainsKey(invoice));
        }

        private static ActionErrorResponseV1 GetUnsuccessfulResponse(ApiResponse<JToken> response)
        {
            if (response.IsSuccessful) { return null; }

            return new ActionErrorResponseV1
            {
                Code = response.ResponseMessage.StatusCode.ToString(),
                Errors = new List<ActionError>
                {
                    new ActionError
                    {
                        Text = (response?.ResponseObject?["message"] ?? response?.ResponseObject?["error"] ?? response?.ResponseObject)?.ToString() ?? "An unknown error ocurred on Invoice API",
                        Source = new List<string>{ "Spectrum REST API" }
                    }
                }
            };
        }

        private static IEnumerable<EntryError> GetResponsesWithErrorMessages(ApiResponse<JToken> response)
        {
            var allMessages = response.ResponseObject[INVOICES_ARRAY_TOKEN];
            if (allMessages == null) { return Enumerable.Empty<EntryError>(); }

            return allMessages.Where(i => !string.IsNullOrWhiteSpace(i[ERROR_MESSAGE_TOKEN]?.ToString()))
                .Select(entry => new EntryError
                {
                    CompanyCode = entry[COMPANY_CODE_TOKEN]?.ToString().Trim(),
                    VendorCode = entry[VENDOR_CODE_TOKEN]?.ToString().Trim() ?? string.Empty,
                    InvoiceNumber = entry[INVOICE_NUMBER_TOKEN]?.ToString().Trim() ?? string.Empty,
                    InvoiceTypeCode = string.IsNullOrEmpty(entry[INVOICE_TYPE_CODE_TOKEN]?.ToString().Trim()) ? INVOICE_TYPE_CODE_DEFAULT : entry[INVOICE_TYPE_CODE_TOKEN].ToString().Trim(),
                    ActionError =  new ActionErrorResponseV1
                    {
                        Code = "Bad Request",
                        Errors = new List<ActionError>
                        {
                            new ActionError
                            {
                                Text = $"Error in Company_Code: {entry[COMPANY_CODE_TOKEN]} Vendor_Code: {entry[VENDOR_CODE_TOKEN]} Invoice_Number:{entry[INVOICE_NUMBER_TOKEN]} Invoice_Type_Code: {entry[INVOICE_TYPE_CODE_TOKEN]}",
                                Details = new Dictionary<string, object> { { ERROR_MESSAGE_TOKEN, entry[ERROR_MESSAGE_TOKEN]?.ToString() } },
                                Source = new List<string>{ "Spectrum REST API" }
                            }
                        }
                    }
                });
        }

        private static string GetCacheKey(JToken invoice)
        {
            var keyBuilder = new StringBuilder("natural/");
            keyBuilder.Append(Uri.EscapeDataString(invoice[COMPANY_CODE_TOKEN].ToString()));
            keyBuilder.Append("/");
            keyBuilder.Append(Uri.EscapeDataString(invoice[VENDOR_CODE_TOKEN].ToString()));
            keyBuilder.Append("/");
            keyBuilder.Append(Uri.EscapeDataString(invoice[INVOICE_NUMBER_TOKEN].ToString()));
            keyBuilder.Append("/");
            keyBuilder.Append(Uri.EscapeDataString(invoice[INVOICE_TYPE_CODE_TOKEN].ToString()));
            return keyBuilder.ToString();
        }

        private static void FixDateFormat(JObject input, string token)
        {
            //Attempt to parse the provided value
            if (!DateTime.TryParse(input.Value<string>(token), out DateTime freqDate))
            {
                return;
            }

            input.Remove(token);
            input.Add(token, freqDate.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture));
        }

        private static void SanitizeEntry(JObject inputJObject)
        {
            //Workaround for a bug that causes requests to fail if this field doesn't exist on the collection
            if (!(inputJObject["APInvoiceDetails"] is JArray))
            {
                inputJObject.Remove("APInvoiceDetails");
                inputJObject.Add("APInvoiceDetails", new JArray());
            }

            FixDateFormat(inputJObject, "GL_Date");
            FixDateFormat(inputJObject, "Invoice_Date");
            FixDateFormat(inputJObject, "Payment_Due_Date");
            FixDateFormat(inputJObject, "Discount_Due_Date");
            FixDateFormat(inputJObject, "Check_Date");
        }

        private static void SanitizeEntries(JObject inputJObject, string companyCode)
        {
            //Sanitize the data sent from the front end to avoid issues with the API.
            foreach (JObject iii in inputJObject[INVOICES_ARRAY_TOKEN].Children().OfType<JObject>())
            {
                iii[COMPANY_CODE_TOKEN] = companyCode;
                SanitizeEntry(iii);
            }
        }

        private async Task<string> ProcessFileList(JObject invoices, IHttpClientFactory _httpClientFactory)
        {
            var _appNetworkHttpClient = _httpClientFactory.CreateClient("AppNetwork");
            foreach (JObject invoice in invoices[INVOICES_ARRAY_TOKEN].Children().OfType<JObject>())
            {
                if (invoice[INVOICE_IMAGES_TOKEN] != null)
                {
                    foreach (JObject image in invoice[INVOICE_IMAGES_TOKEN].Children().OfType<JObject>())
                    {
                        string page = await GetFileBase64(image[INVOICE_IMAGEID_TOKEN].Value<string>(), _appNetworkHttpClient);
                        if (page.StartsWith("Error"))
                        {
                            return page;
                        }
                        image.Remove(INVOICE_IMAGEID_TOKEN);
                        image.Add(INVOICE_IMAGEID_TOKEN, page.ToString());
                    }
                }
            }

            return null;
        }

        public async Task<string> GetFileBase64(string fileUri, HttpClient _appNetworkHttpClient)
        {
            string base64File = "";
            var uri = new Uri(fileUri);
            string path = uri.PathAndQuery;
            HttpResponseMessage fileResponse;
            if (string.Equals(uri.Host, _appNetworkHttpClient.BaseAddress.Host, StringComparison.OrdinalIgnoreCase))
            {
                fileResponse = await _appNetworkHttpClient.GetAsync(path);
            }
            else
            {
                var _client = _httpClientFactory.CreateClient();
                fileResponse = await _client.GetAsync(fileUri);
            }
            if (!fileResponse.IsSuccessStatusCode)
            {
                return $"Error: Could not retrieve File Bytes Status Code: { fileResponse.StatusCode} FileUrl: {fileUri}";
            }
            var fileBytes = await fileResponse.Content.ReadAsByteArrayAsync();
            if (fileBytes.IsAny())
            {
                base64File = Convert.ToBase64String(fileBytes, 0, fileBytes.Length);
            }

            return base64File;
        }

        #endregion Methods
    }
}
