/*
 * Posts a batch of accounts payable invoices to the Sage 300 CRE XML messaging API and turns the
 * reply into a command result. ExecuteAsync builds a messaging client from the system config's
 * Sage300XmlApiConfig, sends Context.Request, and reads the reply status from a JSON copy of the
 * response. ValidateAsync checks that same config block and the batch fields. It collects every
 * problem into one list instead of stopping at the first, except when SystemConfig itself is null.
 */
using PriviNia.Core.Commands;
using PriviNia.Partners.Sage300Cre.ConfigModels;
using PriviNia.Partners.Sage300Cre.XmlMessagingApi;
using PriviNia.Partners.Sage300Cre.XmlMessagingApi.ApMessagingModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PriviNia.Partners.Sage300Cre.Commands {
    [SystemCommand("Create Ap Invoices")]
    public class CreateApInvoices : SystemCommandRequestHandler<Batch, Sage300CreSystemConfig> {

        public CreateApInvoices(ISystemCommandContext<Batch, Sage300CreSystemConfig> context) : base(context) {
        }

        /// <summary>
        /// Every result, whether success or failure, carries the raw response object, so callers
        /// can inspect what the API sent back.
        /// </summary>
        public override async Task<SystemCommandResult> ExecuteAsync(CancellationToken cancellationToken) {
            // A new client is built from the config on each call.
            var client = new Sage300CreMessagingClient(Context.SystemConfig.Sage300XmlApiConfig);
            // This call sits outside the try block, so an exception thrown while posting is not
            // caught below and propagates out of ExecuteAsync.
            var response = client.PostApInvoice(this.Context.Request);
            try {
                // Serializing the response and parsing it back gives a JObject, so nested members
                // can be reached by name whatever the response's own type is.
                var jsonized = Newtonsoft.Json.Linq.JObject.Parse(Newtonsoft.Json.JsonConvert.SerializeObject(response));
                // Lowering the status makes the check case-insensitive: "Succeeded" or "SUCCEEDED"
                // passes, while "Failed" returns BadRequestToPartnerApi. If any level of this path
                // is absent, the indexer yields null, the next index throws, and control moves to
                // the catch.
                if (jsonized["ProcessResponseMessage"]["MessageResponses"]["MessageResponse"]["@Status"].ToString().ToLowerInvariant() != "succeeded") {
                    return new SystemCommandResult(SystemCommandRequestResultType.BadRequestToPartnerApi, response,
                        new[] { new ErrorDescription() { DescriptionType = ErrorDescriptionType.AppError, Messages = new[] { jsonized["Error"].ToString() }, SourceType = SourceType.PartnerApi, SourcePath = "Response Object" } });
                }
            } catch (Exception ex) {
                // Any exception while parsing or reading the status is reported with the full
                // exception text, tagged as an internal source, but still as
                // BadRequestToPartnerApi.
                return new SystemCommandResult(SystemCommandRequestResultType.BadRequestToPartnerApi, response,
                    new[] { new ErrorDescription() { DescriptionType = ErrorDescriptionType.AppError, Messages = new[] { ex.ToString() }, SourceType = SourceType.Internal, SourcePath = "Exception parsing result." } });
            }
            // Reached only when the status equals "succeeded"; the error list is null here, not
            // empty.
            return new SystemCommandResult(SystemCommandRequestResultType.Succeeded, response, null);
        }

        /// <summary>
        /// Returns an empty list when everything is valid. Config, batch ID, application-of-origin
        /// and invoice-list errors are all gathered in one pass.
        /// </summary>
        public override async Task<IEnumerable<ErrorDescription>> ValidateAsync(CancellationToken cancellationToken) {
            var result = new List<ErrorDescription>();

            // Every later config check dereferences SystemConfig, so a null here returns early
            // with exactly one error.
            if (this.Context.SystemConfig == null) {
                result.Add(new ErrorDescription() { DescriptionType = ErrorDescriptionType.ValidationException, SourceType = SourceType.InputData, Messages = new[] { "System Configuration is null." }, SourcePath = "SystemConfig" });
                return result;
            }

            // Names of blank settings are gathered first, then turned into one error each; for
            // example, a blank User and a blank Password give two errors with paths
            // SystemConfig.User and SystemConfig.Password.
            var missingRequiredParameters = new List<string>();

            // IsNullOrWhiteSpace treats null, "" and "   " alike as missing.
            if (string.IsNullOrWhiteSpace(this.Context.SystemConfig.Sage300XmlApiConfig.AccountsPayableKey)) {
                missingRequiredParameters.Add(nameof(ApiConfig.AccountsPayableKey));
            }
            if (string.IsNullOrWhiteSpace(this.Context.SystemConfig.Sage300XmlApiConfig.ApTargetsUrl)) {
                missingRequiredParameters.Add(nameof(ApiConfig.ApTargetsUrl));
            }
            if (string.IsNullOrWhiteSpace(this.Context.SystemConfig.Sage300XmlApiConfig.ApDataConnectionUrl)) {
                missingRequiredParameters.Add(nameof(ApiConfig.ApDataConnectionUrl));
            }
            if (string.IsNullOrWhiteSpace(this.Context.SystemConfig.Sage300XmlApiConfig.DataConnectionUrl)) {
                missingRequiredParameters.Add(nameof(ApiConfig.DataConnectionUrl));
            }
            if (string.IsNullOrWhiteSpace(this.Context.SystemConfig.Sage300XmlApiConfig.User)) {
                missingRequiredParameters.Add(nameof(ApiConfig.User));
            }
            if (string.IsNullOrWhiteSpace(this.Context.SystemConfig.Sage300XmlApiConfig.Password)) {
                missingRequiredParameters.Add(nameof(ApiConfig.Password));
            }
            if (missingRequiredParameters.Any()) {
                result.AddRange(missingRequiredParameters.Select(x => new ErrorDescription() { DescriptionType = ErrorDescriptionType.ValidationException, SourceType = SourceType.InputData, Messages = new[] { "System Configuration Property " + x + " is required." }, SourcePath = "SystemConfig." + x }));
            }

            // A blank ID is reported first; otherwise IDs over 10 characters fail, so "BATCH00001"
            // (10) passes and "BATCH000012" (11) does not. The length error is typed AppError,
            // while the blank case is ValidationException.
            if (string.IsNullOrWhiteSpace(this.Context.Request.ID)) {
                result.Add(new ErrorDescription() { DescriptionType = ErrorDescriptionType.ValidationException, SourceType = SourceType.Internal, Messages = new[] { "Batch Id cannot be null, empty, or entirely comprised of whitespace." }, SourcePath = "Batch.ID" });
            }
            else if (this.Context.Request.ID.Length > 10) {
                result.Add(new ErrorDescription() { DescriptionType = ErrorDescriptionType.AppError, SourceType = SourceType.Internal, Messages = new[] { "Batch ID length cannot exceed 10." }, SourcePath = "Batch.ID" });
            }

            // Must be non-blank and at most two characters long, so "AP" passes and "APX" fails.
            if (string.IsNullOrWhiteSpace(this.Context.Request.ApplicationOfOrigin)) {
                result.Add(new ErrorDescription() { DescriptionType = ErrorDescriptionType.ValidationException, SourceType = SourceType.Internal, Messages = new[] { "Application Of Origin cannot be null, empty, or entirely comprised of whitespace." }, SourcePath = "Batch.ApplicationOfOrigin" });
            }
            else if (this.Context.Request.ApplicationOfOrigin.Length > 2) {
                result.Add(new ErrorDescription() { DescriptionType = ErrorDescriptionType.ValidationException, SourceType = SourceType.Internal, Messages = new[] { "Application Of Origin length cannot exceed 2." }, SourcePath = "Batch.ApplicationOfOrigin" });
            }

            // The short-circuit || keeps Any() from running on a null list.
            if (this.Context.Request.InvoiceList == null || !this.Context.Request.InvoiceList.Any()) {
                result.Add(new ErrorDescription() { DescriptionType = ErrorDescriptionType.ValidationException, SourceType = SourceType.Internal, Messages = new[] { "Invoice list cannot be null or empty." }, SourcePath = "Batch.InvoiceList" });
            }
            return result;
        }
    }
}
