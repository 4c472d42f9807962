/*
 * Handles two queued accounts payable actions for Sage 300 and turns each into a
 * QueuedActionHandlerOutcome. Batch posting checks that the input has invoices, maps it with
 * AutoMapper to a messaging batch, and posts it through the messaging client under a four-hour
 * limit. It then deserializes the first XML element of the reply and sorts the result into
 * failure, all-invoices-failed or success. Attachment handling checks the input, downloads the
 * file, writes it under the chosen collision rule, and by default appends the saved path to the
 * invoice's pipe-separated file links through the ODBC accessor. Failure outcomes are built
 * through one shared helper that also logs them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using AutoMapper;
using GnetLogger;
using PriviNia.Core.SystemInterface;
using PriviNia.Partners.Sage300Cre.XmlMessagingApi;
using PriviNia.Partners.Sage300Cre.XmlMessagingApi.ApMessagingModels;
using PriviNia.Partners.Sage300Cre.XmlMessagingApi.Extensions;
using PriviNia.Tools.RXml;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.Constants;
using Velrilin.Attachments.Sage300.DataAccess;
using Velrilin.Attachments.Sage300.Extensions;
using Velrilin.SystemInterface.Sage300;
using ApMessagingModels = PriviNia.Partners.Sage300Cre.XmlMessagingApi.ApMessagingModels;
using SystemInterfaceSage300 = Velrilin.SystemInterface.Sage300.ap.v1.data;

namespace Velrilin.Attachments.Sage300.Services
{
    public class AccountsPayableService : IAccountsPayableService
    {
        private readonly ISage300CreMessagingClient _sage300CreMessagingClient;
        private readonly ISage300ApOdbcAccessor _sage300ApOdbcAccessor;
        private readonly IFileWrapper _fileWrapper;
        private readonly IFileApiDataAccess _fileApiDataAccess;
        private readonly ILogger _logger;
        private readonly IMapper _mapper;

        public AccountsPayableService(
            ISage300CreMessagingClient sage300CreMessagingClient,
            ISage300ApOdbcAccessor sage300ApOdbcAccessor,
            IFileWrapper fileWrapper,
            IFileApiDataAccess fileApiDataAccess,
            ILogger logger, 
            IMapper mapper)
        {
            _sage300CreMessagingClient = sage300CreMessagingClient;
            _sage300ApOdbcAccessor = sage300ApOdbcAccessor;
            _fileWrapper = fileWrapper;
            _fileApiDataAccess = fileApiDataAccess;
            _logger = logger;
            _mapper = mapper;
        }

        /// <summary>
        /// The outcome is Failed only when the input is empty, the post reports failure, or the
        /// invoice results cannot be read. When every invoice fails, or only some do, the outcome
        /// is still Successful and carries the results for each invoice.
        /// </summary>
        public async Task<QueuedActionHandlerOutcome> HandleInvoiceBatchCreateAndPostAction(
            Sage300.SystemInterfaces.ap._1.invoice_batches.@add.AddInvoiceBatchActionInput input)
        {
            // This check runs before mapping, so an empty batch never reaches Sage 300 and is
            // reported under the input's own batch id.
            if (input.InvoiceList == null || !input.InvoiceList.Any())
            {
                return GenerateCreateAndPostFailureResponse(input.Batch,
                    new SystemInterfaces.ap._1.invoice_batches.@add.InvoiceBatchActionResponseFailureError { Message = "Batch does not contain any invoices." });
            }

             
            var apMessagingBatch = _mapper.Map<ApMessagingModels.Batch>(input);

            // Task.Run moves the synchronous PostApInvoice call onto the thread pool, which gives
            // TimeoutAfter a task to await with a four-hour span and the given message.
            var postApInvoiceTask = Task.Run(() => _sage300CreMessagingClient.PostApInvoice(apMessagingBatch));
            _logger.Info("Posting to AP invoice");
            var response = await postApInvoiceTask.TimeoutAfter(TimeSpan.FromHours(4), "Timeout occurred. Restart connector or have customer clear Relationship Inconsistency errors within Sage 300 and then re-run Action Processor.");
            _logger.Info("Posting AP invoice complete");
            // Only the first child element of the process response is deserialized; any later
            // elements are ignored.
            var postMessageResponse = Deserialize<ApMessagingModels.PostMessageResponse>(response.ProcessResponseMessage.Elements().FirstOrDefault());

            // The batch id in every outcome comes from the input, not from the Sage response.
            var batchId = input.Batch;
            if (!postMessageResponse.IsSuccessful())
            {
                _logger.Info($"MessageResponse: {JsonConvert.SerializeObject(response)}");
                return this.HandleSage300CreFailure(postMessageResponse, batchId, input);
            }

            var invoiceResults = postMessageResponse.GetInvoiceResponses();
            if (invoiceResults == null || !invoiceResults.Any())
            {
                _logger.Info($"MessageResponse: {JsonConvert.SerializeObject(response)}");
                _logger.Info("Could not parse the Invoice results response. Looking at: returnParam = postMessageResponse.ReturnParams.FirstOrDefault<ReturnParam>() --> returnParam.Recap.BatchList.FirstOrDefault<ApBatchResponse>()");
                _logger.Info($"PostApInvoice Resposne: {JsonConvert.SerializeObject(postMessageResponse)}");
                return GenerateCreateAndPostFailureResponse(input.Batch,
                    new SystemInterfaces.ap._1.invoice_batches.@add.InvoiceBatchActionResponseFailureError
                    {
                        Message = "Sage 300 Ap Messaging Batch post succeeded, however we could not parse the Invoice results response. " +
                                  $"Action Batch: {input.Batch} " +
                                  $"Full Response : {JsonConvert.SerializeObject(postMessageResponse)}"
                    });
            }

            // Shoot warning and return if all invoices failed
            if (invoiceResults.All(x => string.Equals(x.Status, "failed", StringComparison.InvariantCultureIgnoreCase)))
            {
                // Each line names the invoice, the vendor and the error, for example "Invoice:
                // 1001 Vendor: V1 failed with Error: ...", and the lines are joined with newlines
                // after the header.
                var errors = invoiceResults.Select(x => $"Invoice: {x.ID} Vendor: {x.Vendor} failed with Error: {x.ErrorMessage}");
                var errorMessage = $"Batch response was successful but all invoices had errors. \n {String.Join("\n", errors)}";
                
                _logger.Error(errorMessage);
                return QueuedActionHandlerOutcome.Successful(new SystemInterfaces.ap._1.invoice_batches.@add.AddInvoiceBatchActionResponseSuccess
                {
                    Batch = batchId,
                    PostedBatchResults = invoiceResults.ToInvoiceBatchCreateInvoiceResponses(),
                });
            }

            _logger.Info($"Batch {batchId} Posted Successfully");
            // A status that is null or anything other than "succeeded" counts as failed here. A
            // result like "pending" therefore appears in the failed tally, yet it also stops the
            // all-failed branch above from being taken.
            var invoicesSucceeded = invoiceResults.Count(x => x.Status?.ToLower() == "succeeded");
            var invoicesFailed = invoiceResults.Count(x => x.Status?.ToLower() != "succeeded");
            _logger.Info($"Total Invoices Processed {invoiceResults.Count}. " +
                         $"{invoicesSucceeded} Succeeded; {invoicesFailed} Failed");

            return QueuedActionHandlerOutcome.Successful(new SystemInterfaces.ap._1.invoice_batches.@add.AddInvoiceBatchActionResponseSuccess
            {
                Batch = batchId,
                PostedBatchResults = invoiceResults.ToInvoiceBatchCreateInvoiceResponses(),
            });
        }

        /// <summary>
        /// When skipDatabaseUpdate is true, the file is still downloaded and written, but the
        /// invoice record in Sage is left untouched.
        /// </summary>
        public async Task<QueuedActionHandlerOutcome> HandleInvoiceAddAttachmentAction(SystemInterfaceSage300.invoices.actions.add_attachments.AddAttachmentsActionInput input, bool skipDatabaseUpdate = false)
        {
            // Invalid input is returned as a Failed outcome rather than thrown. A collision under
            // the Fail rule, by contrast, escapes as an exception from HandleFileUpload.
            if (!IsValidInput(input))
            {
                var inputValid = $"AddAttachmentAction failed because the ActionInput was invalid. ActionInput: {JsonConvert.SerializeObject(input)}";
                _logger.Error(inputValid);
                return QueuedActionHandlerOutcome.Failed(new SystemInterfaceSage300.invoices.actions.add_attachments.AddAttachmentActionFailureResponse
                {
                    Error = inputValid
                });
            }

            var (filePath, hadCollision) = await HandleFileUpload(input);

            if (!skipDatabaseUpdate)
            {
                // The invoice is read again by invoice and vendor just before its links are
                // rewritten, and the whole link string is written back.
                var invoice = _sage300ApOdbcAccessor.GetInvoice(input.Invoice, input.Vendor);
                AddNewFilePathToInvoice(invoice, filePath);
                await _sage300ApOdbcAccessor.UpdateInvoiceFileLinks(invoice);
            }

            var response = new SystemInterfaceSage300.invoices.actions.add_attachments.AddAttachmentActionSuccessResponse
            {
                Invoice = input.Invoice,
                Vendor = input.Vendor,
                SavedToFilePath = filePath,
                FoundCollision = hadCollision
            };

            _logger.Info($"Invoice item attached! Item: {JsonConvert.SerializeObject(response)}");

            return QueuedActionHandlerOutcome.Successful(response);
        }

        /// <summary>
        /// The file is always downloaded before the collision check, so the Fail rule still pays
        /// for the download. The returned flag reports whether the requested path already existed,
        /// even when the Unique rule saved the file elsewhere.
        /// </summary>
        private async Task<(string filePath, bool hadCollision)> HandleFileUpload(SystemInterfaceSage300.invoices.actions.add_attachments.AddAttachmentsActionInput addAttachmentActionInput)
        {
            var fileBytes = await _fileApiDataAccess.GetFileFromUrl(addAttachmentActionInput.FileDownloadLink);

            var filePath = addAttachmentActionInput.PersistToFilePath;
            bool hadOverlap = _fileWrapper.Exists(filePath);
            // The switch has no default branch, so any other CollisionResolution value behaves
            // like Overwrite and writes to the requested path.
            switch (addAttachmentActionInput.CollisionResolution)
            {
                case SystemInterfaceSage300.CollisionResolution.Overwrite:
                    // Do Nothing
                    break;
                case SystemInterfaceSage300.CollisionResolution.Unique:
                    if (hadOverlap)
                    {
                        filePath = CreateUniqueFilename(filePath);
                    }
                    break;
                case SystemInterfaceSage300.CollisionResolution.Fail:
                    if (hadOverlap)
                    {
                        throw new Exception(
                            $"File at {filePath} already exists and CollisionResolution is set to Fail");
                    }
                    break;
            }


            _fileWrapper.WriteAllBytes(filePath, fileBytes);

            return (filePath, hadOverlap);
        }
        
        private static bool IsValidInput(SystemInterfaceSage300.invoices.actions.add_attachments.AddAttachmentsActionInput input)
        {
            // Only the invoice, vendor and download link are checked; PersistToFilePath is not.
            return input != null && 
                   !String.IsNullOrWhiteSpace(input.Invoice) &&
                   !String.IsNullOrWhiteSpace(input.Vendor) &&
                   !String.IsNullOrWhiteSpace(input.FileDownloadLink);

        }

        /// <summary>
        /// The new path is added once and the list is rejoined with "|". For example, "a.pdf|b.pdf"
        /// plus "c.pdf" gives "a.pdf|b.pdf|c.pdf", adding "b.pdf" again leaves the string
        /// unchanged, and null links with "c.pdf" give "c.pdf". Contains is case-sensitive, so
        /// paths that differ only in case are both kept.
        /// </summary>
        private static void AddNewFilePathToInvoice(SystemInterfaces.ap._1.invoices.Invoice invoice,
            string filePath)
        {
            var filePathList = invoice.InvoiceFileLinks?.Split('|').ToList() ?? new List<string>();
            if (!filePathList.Contains(filePath))
            {
                filePathList.Add(filePath);
            }

            invoice.InvoiceFileLinks = String.Join("|", filePathList);
        }

        /// <summary>
        /// Create unique name for file by adding the gien filepath by adding an appended index to the filename
        /// </summary>
        private string CreateUniqueFilename(string filePath)
        {
            var directoryName = Path.GetDirectoryName(filePath);
            var filename = Path.GetFileNameWithoutExtension(filePath);
            var fileExtension = Path.GetExtension(filePath);
            // The counter starts at 1 and rises until a free name is found. For example,
            // "C:\docs\report.pdf" becomes "C:\docs\report_1.pdf", or "report_2.pdf" if
            // "report_1.pdf" also exists. A backslash always joins the directory and the name.
            var count = 0;
            do
            {
                count++;
                var uniqueFilename = $"{filename}_{count}";
                filePath = $"{directoryName}\\{uniqueFilename}{fileExtension}";
            }
            while (_fileWrapper.Exists(filePath));

            return filePath;
        }

        /// <summary>
        /// The result maps a sync path to its cache updates. One update goes under
        /// "ap/1/data/invoice_batches" for the batch, keyed "batch/{origin}/{batch}", and one
        /// update for each invoice whose status is "succeeded" goes under "ap/1/data/invoices".
        /// Null properties are left out of each JSON payload.
        /// </summary>
        private Dictionary<string, List<CacheChange>> CreateCacheChanges(SystemInterfaces.ap._1.invoice_batches.InvoiceBatch sageBatch,
            List<ApMessagingModels.InvoiceResponse> invoiceResults)
        {
            var cacheChanges = new Dictionary<string, List<CacheChange>>();

            // Create the batch cache change
            var batchChanges = new List<CacheChange>
            {
                new CacheChange
                {
                    Operation = CacheChange.Operations.update.ToString(),
                    Key = $"batch/{sageBatch.ApplicationofOrigin}/{sageBatch.Batch}",
                    Data = JObject.FromObject(sageBatch, new JsonSerializer { NullValueHandling = NullValueHandling.Ignore })
                },
            };
            cacheChanges.Add("ap/1/data/invoice_batches", batchChanges);

            // Create Invoice Cache Changes
            var invoiceChanges = new List<CacheChange>();
            var updatedInvoices = invoiceResults.Where(x => x.Status.ToLower() == "succeeded");
            foreach (var invoiceResult in updatedInvoices)
            {
                // Each successful invoice is read again from the database, and its distribution
                // lines are attached, so the cache holds the state stored after posting rather
                // than the posted input.
                var sageInvoice = _sage300ApOdbcAccessor.GetInvoice(invoiceResult.ID, invoiceResult.Vendor);
                var distributions = _sage300ApOdbcAccessor.GetInvoiceDistributions(sageInvoice.Vendor, sageInvoice.InvoiceInvoice);
                sageInvoice.Dist_Line_Items = distributions.ToList();

                invoiceChanges.Add(new CacheChange
                {
                    Operation = CacheChange.Operations.update.ToString(),
                    Key = $"invoice/{sageInvoice.InvoiceInvoice}",
                    Data = JObject.FromObject(sageInvoice, new JsonSerializer { NullValueHandling = NullValueHandling.Ignore }),
                });
            }

            cacheChanges.Add("ap/1/data/invoices", invoiceChanges);

            return cacheChanges;
        }

        /// <summary>
        /// When the response yields both a batch id and at least one error, each error is carried
        /// over with its message and code. Otherwise a single error holding the serialized response
        /// is returned. The Sage batch id is used only for this check; the outcome reports the
        /// input's batch id.
        /// </summary>
        private QueuedActionHandlerOutcome HandleSage300CreFailure(ApMessagingModels.PostMessageResponse response, string batchId, 
            SystemInterfaces.ap._1.invoice_batches.@add.AddInvoiceBatchActionInput createAndPostActionInput)
        {
            var responseBatchId = response.GetBatchId();
            var responseErrors = response.GetErrors();

            if (String.IsNullOrWhiteSpace(responseBatchId) || responseErrors == null || !responseErrors.Any())
            {
                var responseFailure = new SystemInterfaces.ap._1.invoice_batches.@add.InvoiceBatchActionResponseFailureError
                {
                    Message = "Sage 300 Ap Messaging Batch post failed, however we could not parse the Batch Id and/or Errors from the response. " +
                              $"Action Batch: {batchId} " +
                              $"Full Response : {JsonConvert.SerializeObject(response)}"
                };
                return this.GenerateCreateAndPostFailureResponse(batchId, responseFailure);
            }

            var responseFailures = responseErrors.Select(x => 
                new SystemInterfaces.ap._1.invoice_batches.@add.InvoiceBatchActionResponseFailureError
                    {Message = x.Message, Code = x.Code})
                .ToArray();

            return this.GenerateCreateAndPostFailureResponse(batchId, responseFailures);
        }

        /// <summary>
        /// Through params, callers can pass one error or an array; every failure is logged at error
        /// level with the serialized response before the Failed outcome is returned.
        /// </summary>
        private QueuedActionHandlerOutcome GenerateCreateAndPostFailureResponse(string batchId, params SystemInterfaces.ap._1.invoice_batches.@add.InvoiceBatchActionResponseFailureError[] errors)
        {
            var response = new SystemInterfaces.ap._1.invoice_batches.@add.InvoiceBatchActionResponseFailure()
            {
                Batch = batchId,
                Errors = errors.ToList(),
            };

            this._logger.Error($"Batch Insert Failed. Errors: {Newtonsoft.Json.JsonConvert.SerializeObject(response)}");

            return QueuedActionHandlerOutcome.Failed(response);
        }

        /// <summary>
        /// The element is converted to an XmlDocument through its string form and then handed to
        /// Deserializer.Deserialize.
        /// </summary>
        private static TOutType Deserialize<TOutType>(XElement xmlElement, string rootNodeName = null)
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(xmlElement.ToString());

            return Deserializer.Deserialize<TOutType>(xmlDocument, rootNodeName);
        }

        /// <summary>
        /// A non-blank rootNodeName replaces the type's expected root element name. This lets XML
        /// whose root is named differently from the target type still deserialize; without it, the
        /// serializer requires its default root name.
        /// </summary>
        private static TOutType Deserialize<TOutType>(XmlDocument xmlDoc, string rootNodeName = null)
        {
            var xmlResponse = xmlDoc.OuterXml;
            XmlSerializer serializer;
            if (string.IsNullOrWhiteSpace(rootNodeName))
            {
                serializer = new XmlSerializer(typeof(TOutType));
            }
            else
            {
                serializer = new XmlSerializer(typeof(TOutType), new XmlRootAttribute { ElementName = rootNodeName });
            }
            using (TextReader reader = new StringReader(xmlResponse))
            {
                return (TOutType)serializer.Deserialize(reader);
            }
        }
    }
}
