/*
 * Submits a batch of unposted AP invoices to the Spectrum invoice API and turns the per-invoice
 * replies into a queue outcome plus cache upserts. The flow runs in order: the top-level
 * Company_Code is copied onto every invoice, then dates and detail arrays are normalised, then
 * image URLs are downloaded and replaced by base64, then a token is obtained, and only then is the
 * batch posted. Invoices the API flags with Error_Message become EntryError items, and the rest of
 * the request's invoices become EntrySuccess items. InvoiceKey equality links the two lists. Each
 * success is then read back from the company's SQL database and emitted as an upsert keyed by its
 * natural key.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using PriviNia.Core.Extensions;
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Attachments.Spectrum.Api.AP.V1.Invoices;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.Extensions;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.SystemInterface;
using Velrilin.Core.InterfaceSystem;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ap._1.unposted_invoices.add
{
	public class AddManyHandler : SpectrumActionHandlerBase
	{
		/// <summary>
		/// Field names in the request and response JSON; the same names are used for both.
		/// </summary>
		private const string INVOICES_ARRAY_TOKEN = "APInvoices";
		private const string COMPANY_CODE_TOKEN = "Company_Code";
		private const string VENDOR_CODE_TOKEN = "Vendor_Code";
		private const string INVOICE_NUMBER_TOKEN = "Invoice_Number";
		private const string INVOICE_TYPE_CODE_TOKEN = "Invoice_Type_Code";
		/// <summary>
		/// Substituted wherever an invoice's type code is missing or blank, both when matching keys
		/// and when querying the database.
		/// </summary>
		private const string INVOICE_TYPE_CODE_DEFAULT = "I";
		private const string ERROR_MESSAGE_TOKEN = "Error_Message";

		private const string INVOICE_IMAGES_TOKEN = "Images";
		private const string INVOICE_IMAGEID_TOKEN = "Image_File";

		private readonly InvoiceMultiLineApiClient _invoiceMultiLineApi;
		private readonly IHttpClientFactory _httpClientFactory;
		private ServiceConfigurationBase _serviceConfig;

		public AddManyHandler(IHttpClientFactory httpClientFactory,
			ILogger logger,
			SpectrumSystemConfig spectrumSystemConfig,
			IApiClientResolver apiClientResolver,
			ServiceConfigurationBase serviceConfig) : base(logger, spectrumSystemConfig,
			apiClientResolver, serviceConfig)
		{
			// The client name is passed exactly as written, trailing space included, and the Add
			// endpoint is selected once per handler instance.
			_invoiceMultiLineApi = apiClientResolver.GetApiClientByName("AP_INVOICE_API ") as InvoiceMultiLineApiClient;
			_invoiceMultiLineApi.SetEndpoint(InvoiceMultiLineApiClient.ActionEnum.Add);
			_httpClientFactory = httpClientFactory; 
			_serviceConfig = serviceConfig;
		}

		protected override async Task<QueuedActionHandlerOutcome> InternalHandleQueuedActionAsync(
			ActionInstance actionInstance, CancellationToken cancellationToken)
		{
			JObject input = JObject.Parse(actionInstance.InputJson);
			string companyCode = input.Value<string>(COMPANY_CODE_TOKEN);
			// The company code is moved from the top level onto each invoice by SanitizeEntries,
			// so the posted body carries it only per invoice.
			input.Remove(COMPANY_CODE_TOKEN);

			if (input[INVOICES_ARRAY_TOKEN] == null)
			{
				return QueuedActionHandlerOutcome.Failed(ErrorResponseExtensions.CreateBadRequestResponse($"Invoices are required."));
			}

			SanitizeEntries(input, companyCode);

			// Images are fetched before the token is requested, so a bad file URL fails the action
			// without any call to Spectrum.
			string fileError = await ProcessFileList(input, _httpClientFactory);
			if (!String.IsNullOrEmpty(fileError))
			{
				return QueuedActionHandlerOutcome.Failed(ErrorResponseExtensions.CreateBadRequestResponse(fileError));
			}

			var tokenResponse = await GetAuthenticationToken(companyCode, cancellationToken);
			if (tokenResponse.GetErrorResult() != null)
			{
				return QueuedActionHandlerOutcome.Failed(tokenResponse.GetErrorResult());
			}

			var response = await _invoiceMultiLineApi.PostAllAsync(input, cancellationToken, tokenResponse.AccessToken);
			// Non-null only when the HTTP call itself failed; per-invoice errors inside a
			// successful reply are handled by CheckResponses.
			var unsuccessfulResponse = GetUnsuccessfulResponse(response);

			if (unsuccessfulResponse != null)
			{
				return QueuedActionHandlerOutcome.Failed(unsuccessfulResponse);
			}

			AddManyResult result = CheckResponses(response);
			// A batch where at least one invoice succeeded is reported as Successful, with the
			// failed ones still listed in result.Errors.
			if (!result.Successes.Any())
			{
				return QueuedActionHandlerOutcome.Failed(result.FlattenErrors());
			}

			Dictionary<string, object> cache = await GetCacheChanges(result, companyCode, cancellationToken);

			return QueuedActionHandlerOutcome.Successful(result, cache);
		}

		/// <summary>
		/// Reads each accepted invoice back from the database on one connection, so the cache holds
		/// the stored rows rather than the request JSON.
		/// </summary>
		private async Task<Dictionary<string, object>> GetCacheChanges(AddManyResult result, string companyCode, CancellationToken cancellationToken)
		{
			List<JToken> savedInvoices = new List<JToken>(result.Successes.Count);

			UnpostedInvoicesDataReader dataReader = new UnpostedInvoicesDataReader(this.SystemConfig, this.Logger);
			var companyConfig = this.SystemConfig.GetCompanyConfig(companyCode);
			using (SqlConnection connection = new SqlConnection(connectionString: companyConfig.ConnectionString))
			{
				await connection.OpenAsync(cancellationToken);

				foreach (var invoice in result.Successes)
				{
					var parameters = new DynamicParameters();

					parameters.Add("@CompanyCode", companyCode);
					parameters.Add("@VendorCode", invoice.VendorCode);
					parameters.Add("@InvoiceNumber", invoice.InvoiceNumber);
					parameters.Add("@InvoiceTypeCode", String.IsNullOrEmpty(invoice.InvoiceTypeCode) ? INVOICE_TYPE_CODE_DEFAULT : invoice.InvoiceTypeCode);

					// GetInvoice may return several tokens, so all of them are appended.
					var invoiceData = dataReader.GetInvoice(connection, parameters);
					savedInvoices.AddRange(invoiceData);
				}
			}

			return new Dictionary<string, object>
			{
				{ "ap/1/data/unposted_invoices", JArray.FromObject(savedInvoices.Select(invoice => new { __natural_key = GetCacheKey(invoice), __action = "upsert", __object = invoice}))}
			};
		}

		private static AddManyResult CheckResponses(ApiResponse<JToken> response)
		{
			// Errors are keyed by InvoiceKey, so two error entries with identical trimmed keys
			// make ToDictionary throw, and the base class turns that exception into a Failed
			// outcome.
			var errors = GetResponsesWithErrorMessages(response).ToDictionary(item => (InvoiceKey)item);
			var successes = GetSuccessfulResponses(response, errors)?.ToList();
			var listErrors = errors.Select(item => item.Value).ToList();

			return new AddManyResult
			{
				Errors = listErrors,
				Successes = successes
			};
		}

		/// <summary>
		/// Successes come from the request body, not the reply. Example: the request sends invoices
		/// A and B and the reply marks B with an Error_Message; errors holds B, and A is the only
		/// success.
		/// </summary>
		private static IEnumerable<EntrySuccess> GetSuccessfulResponses(ApiResponse<JToken> response, IDictionary<InvoiceKey, EntryError> errors)
		{
			if (response.IsUnsuccessful)
			{
				return null;
			}

			IEnumerable<EntrySuccess> successfulResponses = response.RequestObject[INVOICES_ARRAY_TOKEN].Where(i => String.IsNullOrWhiteSpace(i[ERROR_MESSAGE_TOKEN]?.ToString())).Select(entry =>
			{
				string invoiceTypeCode = entry[INVOICE_TYPE_CODE_TOKEN]?.ToString().Trim();

				return new EntrySuccess
				{
					CompanyCode = entry[COMPANY_CODE_TOKEN]?.ToString(),
					VendorCode = entry[VENDOR_CODE_TOKEN]?.ToString().Trim() ?? String.Empty,
					InvoiceNumber = entry[INVOICE_NUMBER_TOKEN]?.ToString().Trim() ?? String.Empty,
					InvoiceTypeCode = String.IsNullOrEmpty(invoiceTypeCode) ? INVOICE_TYPE_CODE_DEFAULT : invoiceTypeCode
				};
			});

			if (errors.Count == 0)
			{
				return successfulResponses;
			}

			// The dictionary compares through IEquatable<InvoiceKey>.Equals, which ignores the
			// runtime type, so an EntrySuccess matches an EntryError with the same four values.
			return successfulResponses.Where(invoice => !errors.ContainsKey(invoice));
		}

		private static ActionErrorResponseV1 GetUnsuccessfulResponse(ApiResponse<JToken> response)
		{
			if (response.IsSuccessful)
			{
				return null;
			}

			return new ActionErrorResponseV1
			{
				Code = response.ResponseMessage.StatusCode.ToString(),
				Errors = new List<ActionError>
				{
					new ActionError
					{
						// The text is taken from "message" if present, otherwise from "error",
						// otherwise from the whole response body, and a fixed text is used when
						// there is no body.
						Text = (response?.ResponseObject?["message"] ?? response?.ResponseObject?["error"] ?? response?.ResponseObject)?.ToString() ?? "An unknown error ocurred on Invoice API",
						Source = new List<string> { "Spectrum REST API" }
					}
				}
			};
		}
		private static IEnumerable<EntryError> GetResponsesWithErrorMessages(ApiResponse<JToken> response)
		{
			// Only invoices echoed back in the reply's APInvoices array can carry errors; a reply
			// without that array yields no per-invoice errors.
			JToken invoices = response.ResponseObject[INVOICES_ARRAY_TOKEN];

			if (invoices == null)
			{
				return Enumerable.Empty<EntryError>();
			}

			return invoices.Where(i => !String.IsNullOrWhiteSpace(i[ERROR_MESSAGE_TOKEN]?.ToString())).Select(entry => new EntryError
			{
				CompanyCode = entry[COMPANY_CODE_TOKEN]?.ToString().Trim(),
				VendorCode = entry[VENDOR_CODE_TOKEN]?.ToString().Trim() ?? string.Empty,
				InvoiceNumber = entry[INVOICE_NUMBER_TOKEN]?.ToString().Trim() ?? string.Empty,
				InvoiceTypeCode = String.IsNullOrEmpty(entry[INVOICE_TYPE_CODE_TOKEN]?.ToString().Trim()) ? INVOICE_TYPE_CODE_DEFAULT : entry[INVOICE_TYPE_CODE_TOKEN].ToString().Trim(),
				ActionError = new ActionErrorResponseV1
				{
					Code = "Bad Request",
					Errors = new List<ActionError>
					{
						new ActionError
						{
							Text = $"Error in Company_Code: {entry[COMPANY_CODE_TOKEN]} Vendor_Code: {entry[VENDOR_CODE_TOKEN]} Invoice_Number:{entry[INVOICE_NUMBER_TOKEN]} Invoice_Type_Code: {entry[INVOICE_TYPE_CODE_TOKEN]}",
							Details = new Dictionary<string, object> { { ERROR_MESSAGE_TOKEN, entry[ERROR_MESSAGE_TOKEN]?.ToString() } },
							Source = new List<string> { "Spectrum REST API" }
						}
					}
				}
			});
		}

		private static string GetCacheKey(JToken invoice)
		{
			StringBuilder sb = new StringBuilder("natural/");

			sb.Append(Uri.EscapeDataString(invoice[COMPANY_CODE_TOKEN].ToString()));
			sb.Append("/");
			sb.Append(Uri.EscapeDataString(invoice[VENDOR_CODE_TOKEN].ToString()));
			sb.Append("/");
			sb.Append(Uri.EscapeDataString(invoice[INVOICE_NUMBER_TOKEN].ToString()));
			sb.Append("/");
			sb.Append(Uri.EscapeDataString(invoice[INVOICE_TYPE_CODE_TOKEN].ToString()));

			return sb.ToString();
		}

		/// <summary>
		/// A value that is missing or does not parse under the current culture is left as it is. A
		/// parsed value is rewritten as MM/dd/yyyy with the invariant culture, so any time part is
		/// dropped.
		/// </summary>
		private static void FixDateFormat(JObject input, string token)
		{
			if (!DateTime.TryParse(input.Value<string>(token), out var date))
			{
				return;
			}

			// Remove followed by Add moves the property to the end of the object.
			input.Remove(token);
			input.Add(token, date.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture));
		}

		#region Sanitization

		private static void SanitizeEntry(JObject inputJObject)
		{
			// A missing or non-array APInvoiceDetails is replaced with an empty array.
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
			// Only object entries are touched; other values in the array are skipped.
			IEnumerable<JObject> invoices = inputJObject[INVOICES_ARRAY_TOKEN].Children().OfType<JObject>();

			foreach (JObject invoice in invoices)
			{
				invoice[COMPANY_CODE_TOKEN] = companyCode;

				SanitizeEntry(invoice);
			}
		}

		/// <summary>
		/// Stops at the first image that fails and returns its error text, so images later in the
		/// batch are not fetched. Null means every Image_File now holds base64.
		/// </summary>
		private async Task<string> ProcessFileList(JObject invoices, IHttpClientFactory _httpClientFactory )
		{
			var _appNetworkHttpClient = _httpClientFactory.CreateClient("AppNetwork");
			IEnumerable<JObject> invoicesList = invoices[INVOICES_ARRAY_TOKEN].Children().OfType<JObject>();
			foreach (JObject invoice in invoicesList)
			{
				if (invoice[INVOICE_IMAGES_TOKEN] != null)
				{
					IEnumerable<JObject> invoiceImageList = invoice[INVOICE_IMAGES_TOKEN].Children().OfType<JObject>();
					foreach (JObject image in invoiceImageList)
					{
						string fileUrl = image[INVOICE_IMAGEID_TOKEN].Value<string>();
						string fileBase64 = await this.GetFileBase64(fileUrl, _appNetworkHttpClient);
						// GetFileBase64 reports failure in its returned text rather than by
						// throwing, so failures are detected by this prefix.
						if (fileBase64.StartsWith("Error"))
						{
							return fileBase64;
						}
						image.Remove(INVOICE_IMAGEID_TOKEN);
						image.Add(INVOICE_IMAGEID_TOKEN, fileBase64.ToString());
					}
				}
			}
			return null;
		}
		public async Task<string> GetFileBase64(string fileUri, HttpClient _appNetworkHttpClient) {
			string base64File = String.Empty;
			var resourceUri = new Uri(fileUri);
			// URLs on the AppNetwork client's host (compared case-insensitively) are fetched
			// through that named client by path and query; all other URLs use a default client
			// with the full URL.
			var response = String.Equals(resourceUri.Host, _appNetworkHttpClient.BaseAddress.Host, StringComparison.OrdinalIgnoreCase)
				? await _appNetworkHttpClient.GetAsync(resourceUri.PathAndQuery)
				: await _httpClientFactory.CreateClient().GetAsync(fileUri);

			if (!response.IsSuccessStatusCode){
				return $"Error: Could not retrieve File Bytes Status Code: {response.StatusCode} FileUrl: {fileUri}";
			}
         var content = await response.Content.ReadAsByteArrayAsync();

			// When the download has no bytes, the empty string is returned.
			if(content.IsAny())
			base64File = Convert.ToBase64String(content, 0, content.Length);
			return base64File;
		}
		#endregion
	}

	public class AddManyResult
	{
		public List<EntrySuccess> Successes { get; set; }
		public List<EntryError> Errors { get; set; }

		/// <summary>
		/// Concatenates the ActionError lists of all entries and takes the code of the first one;
		/// with no errors the code is null.
		/// </summary>
		public ActionErrorResponseV1 FlattenErrors()
		{
			var errors = Errors.SelectMany(item => item.ActionError.Errors).ToList();
			string errorCode = Errors.FirstOrDefault()?.ActionError.Code;

			return new ActionErrorResponseV1
			{
				Code = errorCode,
				Errors = errors
			};
		}
	}

	public class EntryError : InvoiceKey
	{
		public ActionErrorResponseV1 ActionError { get; set; }
	}

	public class EntrySuccess : InvoiceKey
	{
	}

	/// <summary>
	/// Identifies an invoice by its four values, compared ordinally and case-sensitively. Callers
	/// trim the values before building keys so that request and reply entries match.
	/// </summary>
	public class InvoiceKey : IEquatable<InvoiceKey>
	{
		[JsonProperty("Company_Code")]
		public string CompanyCode { get; set; }

		[JsonProperty("Vendor_Code")]
		public string VendorCode { get; set; }

		[JsonProperty("Invoice_Number")]
		public string InvoiceNumber { get; set; }

		[JsonProperty("Invoice_Type_Code")]
		public string InvoiceTypeCode { get; set; }

		public bool Equals(InvoiceKey other)
		{
			if (other is null)
			{
				return false;
			}

			if (ReferenceEquals(this, other))
			{
				return true;
			}

			return CompanyCode == other.CompanyCode
				&& VendorCode == other.VendorCode
				&& InvoiceNumber == other.InvoiceNumber
				&& InvoiceTypeCode == other.InvoiceTypeCode;
		}

		public override bool Equals(object obj)
		{
			if (obj is null)
			{
				return false;
			}

			if (ReferenceEquals(this, obj))
			{
				return true;
			}

			// Unlike the typed Equals, this overload requires the same runtime type.
			return obj.GetType() == GetType() && Equals((InvoiceKey) obj);
		}

		public override int GetHashCode()
		{
			// Overflow in the multiply-xor wraps instead of throwing, and a null field contributes
			// 0.
			unchecked
			{
				var hashCode = (CompanyCode != null ? CompanyCode.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (VendorCode != null ? VendorCode.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (InvoiceNumber != null ? InvoiceNumber.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (InvoiceTypeCode != null ? InvoiceTypeCode.GetHashCode() : 0);

				return hashCode;
			}
		}
	}
}
