/*
 * Handles a queued action that saves a downloaded file to disk and records its path on a job cost
 * commitment. The input is parsed and validated, and the base class supplies the target path, the
 * collision flag and the bytes. The file is written before any database work. Unless the
 * commitment config says to skip it, the commitment is then looked up. Only its
 * Commitment_File_Links column is rewritten, rebuilt from the existing links and the saved path. A
 * missing record, a zero-row update or any exception becomes a failed outcome.
 */
using PriviNia.Core;
using PriviNia.Core.SystemInterface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage300.ActionProcessors;
using Velrilin.Attachments.Sage300.ActionProcessors.Models;
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.DataAccess;
using Velrilin.Attachments.Sage300.DataApi;
using Velrilin.Attachments.Sage300.SystemInterfaces.jc._1._Models;
using Velrilin.Core.InterfaceSystem;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.jc._1.commitments.add_attachment
{
    /// <summary>
    /// Adds a file path to the references of a Commitment.
    /// </summary>
    public class CommitmentAddAttachHandler : AddAttachmentHandlerBase
    {
        /// <summary>
        /// Table used for both the lookup and the update.
        /// </summary>
        private const string TABLE_NAME = "JCM_MASTER__COMMITMENT";

        private readonly JcActionProcessorConfig _jcActionProcessorConfig;
        private readonly ISageData<CommitmentDto> _sageData;

        public CommitmentAddAttachHandler(
            Sage300SystemConfig systemConfig,
            GnetLogger.ILogger logger,
            IOrganizationContext organizationContext,
            IFileApiDataAccess fileApiDataAccess,
            IFileWrapper fileWrapper,
            JcActionProcessorConfig jcActionProcessorConfig,
            ISageData<CommitmentDto> sageData) : base(systemConfig, logger, organizationContext, fileApiDataAccess, fileWrapper)
        {
            _jcActionProcessorConfig = jcActionProcessorConfig;
            _sageData = sageData;
        }

        /// <inheritdoc/>
        public async override Task<QueuedActionHandlerOutcome> HandleQueuedActionAsync(
            ActionInstance actionInstance,
            CancellationToken cancellationToken)
        {
            try
            {
                // Deserialize action parameters
                var input = JObject.Parse(actionInstance.InputJson).ToObject<CommitmentAddAttachInput>();

                // Validate body
                if (!IsValidInput(input))
                {
                    var message = $"AddAttachmentAction failed because the ActionInput was invalid. ActionInput: {actionInstance.InputJson}";
                    // Echoing the raw input JSON puts the rejected payload into the failure
                    // message.
                    return FailedResultOperation(message);
                }

                // Get file and path to save to disk
                var (savedFilePath, foundCollision, fileBytes) = await GetFilePathAndBytes(input);

                // write file to disk
                WriteFile(savedFilePath, fileBytes);

                // Skip the database update if a document import is taking place
                if (!_jcActionProcessorConfig.ApiConfig.Commitment.SkipDatabaseUpdate)
                {
                    // query record
                    var readParams = new SageDataReadParameters
                    {
                        TableName = TABLE_NAME,
                        WhereClause = $"Commitment = '{input.Commitment.Replace("'", "''")}'"
                    };
                    // Only the first matching row is used, and its existing links feed the rebuild
                    // below. Quote doubling in the filter keeps an id with an apostrophe inside
                    // the SQL literal.
                    var foundCommitment = _sageData.Read(readParams).FirstOrDefault();

                    if (foundCommitment == null)
                    {
                        var message = $"Commitment not found [{input.Commitment}]";
                        return FailedResultOperation(message);
                    }

                    // save attachment into Sage 300
                    var updateParams = new SageDataUpdateParameters<CommitmentDto>
                    {
                        TableName = TABLE_NAME,
                        ColumnFilterExpression = c => c.DefaultName == "Commitment_File_Links",
                        Input = new CommitmentDto
                        {
                            Commitment = input.Commitment,
                            Commitment_File_Links = BuildCommitmentFileLinks(foundCommitment.Commitment_File_Links, savedFilePath)
                        }
                    };

                    // A result of zero is treated as no row written and reported as a failure,
                    // even though the file is already on disk by this point.
                    if (_sageData.Update(updateParams) == 0)
                    {
                        var message = $"Fail to update Commitment record [{input.Commitment}]";
                        return FailedResultOperation(message);
                    }
                }

                // prepare output and log success
                var output = new CommitmentAddAttachSuccessOutput
                {
                    Commitment = input.Commitment,
                    SavedToFilePath = savedFilePath,
                    FoundCollision = foundCollision
                };
                // Logged only after the file write and, when enabled, the record update have
                // succeeded.
                Logger.Info($"Commitment item attached! Item: {JsonConvert.SerializeObject(output)}");

                return QueuedActionHandlerOutcome.Successful(output);
            }
            catch (Exception e)
            {
                // Any exception, including a JSON parse error, becomes a failed outcome that
                // carries only its message.
                return FailedResultOperation(e.Message);
            }
        }

        /// <summary>
        /// All three strings must be non-blank, so whitespace-only values are rejected as if
        /// missing.
        /// </summary>
        private static bool IsValidInput(CommitmentAddAttachInput input) =>
            input != null
            && !string.IsNullOrWhiteSpace(input.Commitment)
            && !string.IsNullOrWhiteSpace(input.PersistToFilePath)
            && !string.IsNullOrWhiteSpace(input.FileDownloadLink);
    }
}
