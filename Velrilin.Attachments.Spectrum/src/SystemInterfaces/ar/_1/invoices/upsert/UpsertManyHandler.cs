/*
 * Runs a queued action that upserts a batch of accounts-receivable invoices through the Spectrum
 * invoice API and then reads the saved rows back from the company database. The handler parses the
 * input JSON and moves the company code onto each entry, filling defaults as it goes. It then gets
 * a token, posts the batch, and splits the per-entry results into successes and errors keyed by
 * four invoice fields. Successes are re-read over one SQL connection and returned as cache
 * upserts. InvoiceKey's equality lets error entries and success entries match each other by those
 * fields.
 */
using Dapper;
using GnetLogger;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Spectrum.Api;
using Velrilin.Attachments.Spectrum.Api.Models.Token;
using Velrilin.Attachments.Spectrum.ConfigModels;
using Velrilin.Attachments.Spectrum.Extensions;
using Velrilin.Core.InterfaceSystem;
using Velrilin.Core.InterfaceSystem.Integration;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1.invoices.upsert {

	/// <summary>
	/// Steps run in order: validate, sanitize, authenticate, post, classify, then read back.
	/// </summary>
	public class UpsertManyHandler : SpectrumActionHandlerBase {

		private const string COMPANY_CODE_TOKEN = "Company_Code";

		private const string CUSTOMER_CODE_TOKEN = "Customer_Code";

		private const string INVOICE_OR_TRANSACTION_TOKEN = "Invoice_Or_Transaction";

		private const string TRANSACTION_TYPE_TOKEN = "Transaction_Type";

		private const string INVOICES_ARRAY_TOKEN = "arInvoices";

		private const string ERROR_MESSAGE_TOKEN = "Error_Message";

		/// <summary>
		/// Resolved by name once in the constructor and shared by every action this handler runs.
		/// </summary>
		private readonly IApiClient _invoiceMultiLineApi;

		public UpsertManyHandler(
			ILogger logger,
			SpectrumSystemConfig spectrumSystemConfig,
			IApiClientResolver apiClientResolver,
			ServiceConfigurationBase serviceConfig
		) : base(logger, spectrumSystemConfig, apiClientResolver, serviceConfig) {

			_invoiceMultiLineApi = apiClientResolver.GetApiClientByName(
				"AR_INVOICE_API "
			);
		}

		protected override async Task<QueuedActionHandlerOutcome> InternalHandleQueuedActionAsync(
			ActionInstance actionInstance,
			CancellationToken cancellationToken
		) {

			// The top-level Company_Code is read and then removed, because the request body
			// carries it on each invoice entry instead.
			var input = JObject.Parse(actionInstance.InputJson);
			var companyCode = input.Value<string>(COMPANY_CODE_TOKEN);

			input.Remove(COMPANY_CODE_TOKEN);

			// Only a missing arInvoices property fails here; an empty array passes and later fails
			// as having no successes.
			if (input[INVOICES_ARRAY_TOKEN] == null) {

				return QueuedActionHandlerOutcome.Failed(
					"Invoices are required.".CreateBadRequestResponse()
				);
			}

			SanitizeEntries(input, companyCode);

			var authTokenResponse = await GetAuthenticationToken(companyCode, cancellationToken);

			if (authTokenResponse.GetErrorResult() != null) {

				return QueuedActionHandlerOutcome.Failed(
					authTokenResponse.GetErrorResult()
				);
			}

			var response = await _invoiceMultiLineApi.PostAllAsync(
				input,
				cancellationToken,
				authTokenResponse.AccessToken
			);

			// A transport-level or HTTP failure ends the action before any per-entry results are
			// inspected.
			var responseError = GetUnsuccessfulResponse(response);
			if (responseError != null) {

				return QueuedActionHandlerOutcome.Failed(
					responseError
				);
			}

			var result = CheckResponses(response);

			// A partial success still counts as successful, and its per-entry errors travel inside
			// result. If the array was empty, both lists are empty and FlattenErrors gives a null
			// code with no errors.
			if (!result.Successes.Any()) {

				return QueuedActionHandlerOutcome.Failed(
					result.FlattenErrors()
				);
			}

			var cacheChanges = await GetCacheChanges(result, companyCode, cancellationToken);

			return QueuedActionHandlerOutcome.Successful(
				result,
				cacheChanges
			);
		}

		/// <summary>
		/// Runs one GetInvoice query per successful entry on a single open connection, then wraps
		/// every returned row as an upsert under the "ar/1/data/invoices" cache entry.
		/// </summary>
		private async Task<Dictionary<string, dynamic>> GetCacheChanges(
			UpsertManyResult result,
			string companyCode,
			CancellationToken cancellationToken
		) {

			var savedInvoices = new List<JToken>(result.Successes.Count);
			var dataReader = new InvoicesDataReader(SystemConfig, Logger);

			// get new entry from DB
			using (var connection = new SqlConnection(SystemConfig.GetCompanyConfig(companyCode)?.ConnectionString)) {

				await connection.OpenAsync(cancellationToken);

				foreach (var item in result.Successes) {

					var customerCode = item.CustomerCode;
					var invoiceOrTransaction = item.InvoiceOrTransaction;
					var transactionType = item.TransactionType;

					var param = new DynamicParameters();

					// Parameter names come from the token constants, for example "@Company_Code",
					// so the reader's query binds by those names.
					param.Add($"@{COMPANY_CODE_TOKEN}", companyCode);
					param.Add($"@{CUSTOMER_CODE_TOKEN}", customerCode);
					param.Add($"@{INVOICE_OR_TRANSACTION_TOKEN}", invoiceOrTransaction);
					param.Add($"@{TRANSACTION_TYPE_TOKEN}", transactionType);

					var rowData = dataReader.GetInvoice(
						connection,
						param
					);

					// AddRange allows GetInvoice to yield zero or several rows per key.
					savedInvoices.AddRange(rowData);
				}
			}

			// build each cache data object
			var cacheData = new Dictionary<string, dynamic> {
				{
					"ar/1/data/invoices",

					JArray.FromObject(
						savedInvoices.Select(invoice => new {
							Key = GetCacheKey(invoice),
							Type = "upsert",
							Value = invoice
						})
					)
				}
			};

			return cacheData;
		}

		/// <summary>
		/// Successes are read from the request's own entries, not from the response. An entry
		/// qualifies only if it has no Error_Message and its four key fields do not match any key
		/// already in the errors dictionary.
		/// </summary>
		private static IEnumerable<EntrySuccess> GetSuccessfulResponses(
			ApiResponse<JToken> response,
			IDictionary<InvoiceKey, EntryError> errors
		) {

			if (response.IsUnsuccessful) {

				return null;
			}

			var successResponses = response
				.RequestObject[INVOICES_ARRAY_TOKEN]
				.Where(i => string.IsNullOrWhiteSpace(i[ERROR_MESSAGE_TOKEN]?.ToString()))
				.Select((JToken entry) => new EntrySuccess {

					CompanyCode = entry[COMPANY_CODE_TOKEN]?.ToString()?.Trim() ?? string.Empty,
					CustomerCode = entry[CUSTOMER_CODE_TOKEN]?.ToString()?.Trim() ?? string.Empty,
					InvoiceOrTransaction = entry[INVOICE_OR_TRANSACTION_TOKEN]?.ToString()?.Trim() ?? string.Empty,
					TransactionType = entry[TRANSACTION_TYPE_TOKEN]?.ToString()?.Trim() ?? string.Empty
				});

			// With no errors the ContainsKey filter would drop nothing, so it is skipped.
			if (errors.Count == 0) {

				return successResponses;
			}

			// The dictionary compares with InvoiceKey's IEquatable Equals, which ignores the
			// runtime type, so an EntrySuccess matches an EntryError with the same four fields.
			return successResponses
				.Where(invoice => !errors.ContainsKey(invoice));
		}

		private static ActionErrorResponseV1 GetUnsuccessfulResponse(
			ApiResponse<JToken> response
		) {

			if (response.IsSuccessful) {

				return null;
			}

			var actionError = new ActionErrorResponseV1 {
				
				Code = response.ResponseMessage.StatusCode.ToString(),

				Errors = new List<ActionError> {

					new ActionError {

						// The text is the first of "message", "error" or the whole response body
						// that is non-null; the fixed text is used only when the response object
						// itself is null.
						Text = (response?.ResponseObject?["message"] ??
							response?.ResponseObject?["error"] ??
							response?.ResponseObject)?.ToString() ??
							"An unknown error ocurred on Invoice API",

						Source = new List<string> { "Spectrum REST API" }
					}
				}
			};

			return actionError;
		}

		private static IEnumerable<EntryError> GetResponsesWithErrorMessages(
			ApiResponse<JToken> responses
		) {

			// A response without arInvoices yields no per-entry errors rather than throwing.
			var invoices = responses.ResponseObject[INVOICES_ARRAY_TOKEN];
			if (invoices == null)
				return Enumerable.Empty<EntryError>();

			return invoices
				.Where(i => !string.IsNullOrWhiteSpace(i[ERROR_MESSAGE_TOKEN]?.ToString()))
				.Select((JToken entry) => new EntryError {

					CompanyCode = entry[COMPANY_CODE_TOKEN]?.ToString()?.Trim() ?? string.Empty,
					CustomerCode = entry[CUSTOMER_CODE_TOKEN]?.ToString()?.Trim() ?? string.Empty,
					InvoiceOrTransaction = entry[INVOICE_OR_TRANSACTION_TOKEN]?.ToString()?.Trim() ?? string.Empty,
					TransactionType = entry[TRANSACTION_TYPE_TOKEN]?.ToString()?.Trim() ?? string.Empty,

					ActionError = new ActionErrorResponseV1 {

						Code = "Bad Request",

						Errors = new List<ActionError> {

							new ActionError {

								// The key fields go into Text and the API's own Error_Message goes
								// into Details, so the two stay separate when errors are
								// flattened.
								Text = $"Error in {COMPANY_CODE_TOKEN}: {entry[COMPANY_CODE_TOKEN]} {CUSTOMER_CODE_TOKEN}: {entry[CUSTOMER_CODE_TOKEN]} {INVOICE_OR_TRANSACTION_TOKEN}:{entry[INVOICE_OR_TRANSACTION_TOKEN]} {TRANSACTION_TYPE_TOKEN}: {entry[TRANSACTION_TYPE_TOKEN]}",
								Details = new Dictionary<string, dynamic> {
									{ ERROR_MESSAGE_TOKEN, entry[ERROR_MESSAGE_TOKEN].ToString() }
								},
								Source = new List<string> { "Spectrum REST API" }
							}
						}
					}
				});
		}

		private static UpsertManyResult CheckResponses(
			ApiResponse<JToken> response
		) {

			// Two error entries with the same four key fields would make ToDictionary throw.
			var responsesWithErrorMessages = GetResponsesWithErrorMessages(response)
				.ToDictionary(item => (InvoiceKey)item);

			var successfulResponses = GetSuccessfulResponses(response, responsesWithErrorMessages)
				.ToList();

			var unsuccessfulResponses = responsesWithErrorMessages
				.Select(item => item.Value)
				.ToList();

			return new UpsertManyResult {

				Errors = unsuccessfulResponses,
				Successes = successfulResponses
			};
		}

		/// <summary>
		/// Each of the four fields is URI-escaped so a slash inside a value cannot add a path
		/// segment. For example, 01, "A B", "INV/1" and "I" give "natural/01/A%20B/INV%2F1/I".
		/// Every saved row must hold all four fields, or ToString is called on null.
		/// </summary>
		private static string GetCacheKey(JToken invoice) {

			var key = new System.Text.StringBuilder("natural/");

			key.Append(Uri.EscapeDataString(invoice[COMPANY_CODE_TOKEN].ToString()));
			key.Append("/");
			key.Append(Uri.EscapeDataString(invoice[CUSTOMER_CODE_TOKEN].ToString()));
			key.Append("/");
			key.Append(Uri.EscapeDataString(invoice[INVOICE_OR_TRANSACTION_TOKEN].ToString()));
			key.Append("/");
			key.Append(Uri.EscapeDataString(invoice[TRANSACTION_TYPE_TOKEN].ToString()));

			return key.ToString();
		}

		/// <summary>
		/// Applied to each object in an entry's invoiceDetails.
		/// </summary>
		private static void SanitizeEntryDetail(JObject inputJObject) {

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
		/// Date fields go through FixDateFormat before the header defaults are applied.
		/// </summary>
		private static void SanitizeEntry(JObject inputJObject) {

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
			
			// ensure there are always an array of empty details
			if (!(inputJObject["invoiceDetails"] is JArray)) {

				// Remove clears any non-array value first, because JObject.Add throws when the
				// property already exists.
				inputJObject.Remove("invoiceDetails");
				inputJObject.Add("invoiceDetails", new JArray());
			}

			// Only object children are sanitized; other array items are left as they are.
			foreach (var detailJObject in inputJObject["invoiceDetails"].Children().OfType<JObject>()) {

				SanitizeEntryDetail(detailJObject);
			}
		}

		private static void SanitizeEntries(
			JObject inputJObject,
			string companyCode
		) {

			foreach (var entryJObject in inputJObject[INVOICES_ARRAY_TOKEN].Children().OfType<JObject>()) {

				// JObject.Add throws if an entry already has its own Company_Code property.
				entryJObject.Add(COMPANY_CODE_TOKEN, companyCode);
				
				SanitizeEntry(entryJObject);
			}
		}
	}

	/// <summary>
	/// Successes and Errors are both filled by CheckResponses; FlattenErrors expects Errors to be
	/// non-null.
	/// </summary>
	public class UpsertManyResult {

		public List<EntrySuccess> Successes { get; set; }

		public List<EntryError> Errors { get; set; }

		public ActionErrorResponseV1 FlattenErrors() {

			var flatterrors = Errors.SelectMany(item => item.ActionError.Errors)
				.ToList();

			// The combined response takes the first entry's code, which for per-entry errors is
			// always "Bad Request".
			var code = Errors.FirstOrDefault()?.ActionError.Code;

			return new ActionErrorResponseV1 {

				Code = code,
				Errors = flatterrors
			};
		}
	}

	public class EntryError : InvoiceKey {

		public ActionErrorResponseV1 ActionError { get; set; }
	}

	public class EntrySuccess : InvoiceKey { }

	/// <summary>
	/// Identity of an invoice across request, response and database is the four JSON-named fields,
	/// compared by ordinal string equality.
	/// </summary>
	public class InvoiceKey : IEquatable<InvoiceKey> {

		[JsonProperty("Company_Code")]
		public string CompanyCode { get; set; }

		[JsonProperty("Customer_Code")]
		public string CustomerCode { get; set; }

		[JsonProperty("Invoice_Or_Transaction")]
		public string InvoiceOrTransaction { get; set; }

		[JsonProperty("Transaction_Type")]
		public string TransactionType { get; set; }

		public bool Equals(InvoiceKey other) {
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;
			return CompanyCode == other.CompanyCode
				&& CustomerCode == other.CustomerCode
				&& InvoiceOrTransaction == other.InvoiceOrTransaction
				&& TransactionType == other.TransactionType;
		}

		public override bool Equals(object obj) {

			if (obj == null)
				return false;

			if (ReferenceEquals(this, obj))
				return true;

			// Unlike the typed Equals, this override requires identical runtime types, so an
			// EntrySuccess and an EntryError are never equal through object.Equals.
			return obj.GetType() == GetType() && Equals((InvoiceKey)obj);
		}

		/// <summary>
		/// Folds the four fields with multiplier 397, treating null as 0, and unchecked lets the
		/// product wrap on overflow. The result is independent of subtype, which matches the typed
		/// Equals.
		/// </summary>
		public override int GetHashCode() {

			unchecked {

				int hashCode = (CompanyCode != null ? CompanyCode.GetHashCode() : 0);

				hashCode = (hashCode * 397) ^ (CustomerCode != null ? CustomerCode.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (InvoiceOrTransaction != null ? InvoiceOrTransaction.GetHashCode() : 0);
				hashCode = (hashCode * 397) ^ (TransactionType != null ? TransactionType.GetHashCode() : 0);

				return hashCode;
			}
		}
	}
}
